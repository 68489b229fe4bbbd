/*
 * Moves the camera to follow a target with a Rigidbody2D and Shoes component, and reports through
 * accessToPlay whether the target is resting on screen. When the moving target leaves the left
 * edge or passes its stay position by maxScroolDistance, it respawns the target after a delay;
 * scrolling mode instead pans right up to that same limit.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Transform target;
    public CameraShake cameraShake;
    private Camera cam;
    public float moveSpeed = 13f;
    public float maxScroolDistance = 20f;
    [Range(0, 1)]
    public float maxRightPosition = 0.5f;
    [Range(0, 1)]
    public float minRightPosition = 0.2f;
    public bool accessToPlay { get; set; } = true;

    public bool isScrolling { get; set; }

    void Start()
    {
        cam = Camera.main;
    }

    void FixedUpdate()
    {
        if (target == null)
            return;
       
        var targetScreenPoint = cam.WorldToViewportPoint(target.position);
        Vector2 targetVelocity = target.GetComponent<Rigidbody2D>().velocity;

        bool isOnScreen = targetScreenPoint.z > 0 && targetScreenPoint.x > 0 && targetScreenPoint.x < 1 && targetScreenPoint.y > 0 && targetScreenPoint.y < 1;

        // Play is allowed only while the target is visible and its body is not dynamic.
        if (isOnScreen && !TargetIsDynamic())
        {
            accessToPlay = true;
        }
        else
        {
            accessToPlay = false;
        }

        if (targetScreenPoint.x <= 0 && TargetIsDynamic())
        {
            // This branch runs every fixed step while the condition holds, queuing more invokes;
            // SpawnPlayer cancels the rest after the first one fires.
            Invoke("SpawnPlayer", 1f);
            transform.Translate(Vector2.zero);
        }
        else if (target.transform.position.x >= target.GetComponent<Shoes>().GetStayPosition().x + maxScroolDistance && TargetIsDynamic())
        {
            // With a stay x of 5 and the default distance of 20, respawn is scheduled once the
            // target reaches x 25.
            Invoke("SpawnPlayer", 0.8f);
            transform.Translate(Vector2.zero);
        }
        else if (isScrolling)
        {
            if (this.transform.position.x < target.GetComponent<Shoes>().GetStayPosition().x + maxScroolDistance)
            {
                this.transform.Translate(Vector2.right * 10 * Time.deltaTime);
            }
        }
        else
        {
            if (targetScreenPoint.x > maxRightPosition && TargetIsDynamic())
            {
                // Multiplying two Vector2 values is component-wise, so only positive horizontal
                // velocity moves the camera right.
                transform.Translate(Vector2.right * (targetVelocity.x > 0 ? targetVelocity : Vector2.zero) * Time.deltaTime);
            }
            if (targetScreenPoint.x < minRightPosition && !TargetIsDynamic())
            {
                // A resting target left of minRightPosition pulls the camera back left at
                // moveSpeed.
                transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);
            }
            if (targetScreenPoint.x > maxRightPosition && !TargetIsDynamic())
            {
                transform.Translate(Vector2.right * (targetVelocity.x > 0 ? targetVelocity : Vector2.right * moveSpeed) * Time.deltaTime);
            }
        }
    }

    private void SpawnPlayer()
    {
        target.GetComponent<Shoes>().Spawn();
        CancelInvoke("SpawnPlayer");
    }

   
    public void SceneScrollStart()
    {
        isScrolling = true;
    }

    public void SceneScrollStop()
    {
        isScrolling = false;
    }

    private bool TargetIsDynamic()
    {
        if (target == null)
        {
            return false;
        }
        if (target.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
        {
            return true;
        }
        return false;
    }

}
