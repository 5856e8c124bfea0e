/*
 * Moves the object while arrow keys are held: up and down along its forward axis, left and right
 * along the horizontal perpendicular to forward.
 */
using UnityEngine;

public class MoveCameraKeyboard : MonoBehaviour
{
    public float speed = 0.01f;

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey("up"))
        {
            transform.position += speed * transform.forward;
        }
        if (Input.GetKey("down"))
        {
            transform.position += -speed * transform.forward;
        }
        if (Input.GetKey("left"))
        {
            // Cross(forward, up) points left; speed is per frame, not scaled by time.
            transform.position += speed * Vector3.Cross(transform.forward, Vector3.up).normalized;
        }
        if (Input.GetKey("right"))
        {
            transform.position += -speed * Vector3.Cross(transform.forward, Vector3.up).normalized;
        }
    }

}
