/*
 * Scrolls a background layer toward an end point while the camera's target has any velocity, snaps
 * it back to its starting local position when the target stops, and wraps it to a begin point on
 * reaching the end. A coroutine started in Start does this once per frame after rendering, reading
 * the target through the CameraController singleton.
 */
using System.Collections;
using UnityEngine;

public class BackgroundActions : MonoBehaviour
{
    [SerializeField]
    private bool isRevinding;
    private Vector3 originalPos;
    public Transform beginPoint;
    public Transform endPoint;
    [SerializeField] private float moveSpeed = 5f;
   
  

	    void Start ()
	    {
	        originalPos = transform.localPosition;
	        StartCoroutine(BackgroundsMoving());
	    }

    private void Move()
    {
        if (!Singleton<CameraController>.Instance().target)
        {
            return;
        }
        var target = Singleton<CameraController>.Instance().target;
        if (target.GetComponent<Rigidbody2D>().velocity.magnitude>0)
        {
            MovingBackgrounds();
        }       
        else
        {          
            ReturnPosition();
        }
    }

    private void MovingBackgrounds()
    {      
        transform.position = Vector3.MoveTowards(transform.position, endPoint.position,
            Singleton<CameraController>.Instance().target.GetComponent<Rigidbody2D>().velocity.magnitude / 60f);
    }

    private void CheckTransform()
    {
        if (transform.localPosition==endPoint.localPosition)
        {
            transform.position = beginPoint.position;
        }
    }

    /// <summary>
    /// Step size is the target's speed divided by 60 per frame, so a speed of 6 moves the layer 0.1
    /// units each frame; with no target the layer is left where it is.
    /// </summary>
    private IEnumerator BackgroundsMoving()
    {
       while (true) 
       {
          
            yield return new WaitForEndOfFrame();
            if (Singleton<CameraController>.Instance().target)
            {
               
                var target = Singleton<CameraController>.Instance().target;
                if (target.GetComponent<Rigidbody2D>().velocity.magnitude > 0)
                {
                    transform.position = Vector3.MoveTowards(transform.position, endPoint.position,
                        Singleton<CameraController>.Instance().target.GetComponent<Rigidbody2D>().velocity.magnitude / 60f);
                }
                else
                {
                    transform.localPosition = originalPos;
                }
            }
            // Sits outside the target check, so reaching the end point wraps the layer back to the
            // begin point even when there is no target.
            if (transform.localPosition==endPoint.localPosition)
            {
                transform.position = beginPoint.position;
            }

        }
    }

    public void ReturnPosition()
    {
        transform.localPosition = originalPos;
    }
}
