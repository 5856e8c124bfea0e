/*
 * While the left mouse button is held, horizontal mouse motion yaws about world up and vertical
 * motion pitches about the object's own x axis.
 */
using UnityEngine;

public class MoveCameraMouse : MonoBehaviour
{
    public float rotationSpeed = 300f;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            float mouseX = Input.GetAxis("Mouse X") * rotationSpeed * Time.deltaTime;
            float mouseY = Input.GetAxis("Mouse Y") * rotationSpeed * Time.deltaTime;

            this.transform.Rotate(0f, -mouseX, 0f, Space.World);
            this.transform.Rotate(mouseY, 0f, 0f, Space.Self);
        }
    }
}
