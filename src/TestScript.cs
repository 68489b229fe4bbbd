/*
 * Logs which side the target has left the screen on, from its viewport x being at least 1 or at
 * most 0.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{

    private Camera cam;
    public Transform target;

    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 screenPoint = cam.WorldToViewportPoint(target.position);

        if (screenPoint.x >= 1)
        {
            print("Right");
        }
        else if (screenPoint.x <= 0)
        {
            print("Left Side");
        }
    }
}
