/*
 * Writes the best score into this object's Text whenever enabled.
 */
using UnityEngine.UI;

public class BestScoreUpdater : UnityEngine.MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<Text>().text = Singleton<GameManager>.Instance().BestScore.ToString();
    }
}
