/*
 * Draws an aiming line between two crosshairs while the player drags, but only while the camera
 * target's body is not Dynamic, no reward is showing and play is allowed. The drag handlers place
 * the line in world space. Update tracks viewport start and end points, and CheckLineColor uses
 * them with the line length to set GameManager.lineLongEnough and to turn the line red when the
 * aim points downward.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeController : Singleton<SwipeController>, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public LineRenderer line;

    private Vector2 startPoint;
    private Vector2 endPoint;

    public Transform startCrossHair;
    public Transform endCrossHair;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // No aiming while the shoe's body is Dynamic, the reward panel is up or play is blocked.
        if(CameraController.Instance().target.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic || UIManager.Instance().giveReward || !CameraController.Instance().accessToPlay) return;
        startCrossHair.gameObject.SetActive(true);
        endCrossHair.gameObject.SetActive(true);

        Vector3 mousePos = Input.mousePosition;
        // The z value sets the distance from the camera at which the screen point is turned into a
        // world point.
        mousePos.z = 10f;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        startCrossHair.position = worldPos;
        line.SetPosition(0, worldPos);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (CameraController.Instance().target.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic || UIManager.Instance().giveReward || !CameraController.Instance().accessToPlay ) return;

        // A second touch or a camera scroll ends the drag and hides the line.
        if(Input.touchCount > 1 || CameraController.Instance().isScrolling)
        {
            OnEndDrag(eventData);
            return;
        }

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 10f;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);

        // NullPosition leaves the start at zero, so a drag whose start was reset takes its current
        // point as the new start.
        if (line.GetPosition(0) == new Vector3(0, 0, 0))
        {
            line.SetPosition(0, worldPos);
        }
        
        endCrossHair.position = worldPos;
        line.SetPosition(1, worldPos);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        NullPosition();
    }



    /// <summary>
    /// Zeroing both points also marks the line as reset for OnDrag.
    /// </summary>
    public void NullPosition()
    {
        line.SetPosition(0, Vector3.zero);
        line.SetPosition(1, Vector3.zero);

        startCrossHair.gameObject.SetActive(false);
        endCrossHair.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!CameraController.Instance().accessToPlay || CameraController.Instance().target == null || CameraController.Instance().target.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic || !CameraController.Instance().accessToPlay ) return;
        if (Input.GetMouseButtonDown(0))
            {

            // Viewport points run from 0 to 1 on each axis, whatever the screen size.
            startPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            }
        if (Input.GetMouseButton(0))
            {

            endPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            CheckLineColor();

        }
    }

    void CheckLineColor()
    {
        // A world length under 1 marks the aim as too short.
        var length = (line.GetPosition(1) - line.GetPosition(0)).magnitude;
        line.material.SetFloat("_Spacing", length * 1.5f);

        if(length < 1f)
        {
            GameManager.Instance().lineLongEnough = false;
        }
        else
        {
            GameManager.Instance().lineLongEnough = true;
        }


        // The viewport distance is cut to an integer, so a drag shorter than the full viewport
        // width gives a scale of 0.
        line.material.mainTextureScale = (new Vector2((int)Vector2.Distance(startPoint, endPoint), 1));

        var dir = endPoint - startPoint;
        var power = dir * CameraController.Instance().target.GetComponent<Shoes>().force;
        // The aim turns red when the scaled drag vector has a negative y.
        if (power.y < 0)
        {
            line.startColor = Color.red;
            line.endColor = Color.red;

            startCrossHair.GetComponent<SpriteRenderer>().color = Color.red;
            endCrossHair.GetComponent<SpriteRenderer>().color = Color.red;
        }
        else
        {
            line.startColor = Color.white;
            line.endColor = Color.white;

            startCrossHair.GetComponent<SpriteRenderer>().color = Color.white;
            endCrossHair.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
}
