/*
 * Starts the camera's scene scroll while the pointer is over this element and stops it on exit;
 * entering is ignored while UIManager.giveReward is set, but exit always stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ScrollScene : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Singleton<UIManager>.Instance().giveReward) 
            return;
        
        Singleton<CameraController>.Instance().SceneScrollStart();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Singleton<CameraController>.Instance().SceneScrollStop();
    }
}
