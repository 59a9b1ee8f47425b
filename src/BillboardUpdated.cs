/*
 * Turns the object each frame to face the main camera's position. Any axis whose flag is off has
 * its Euler angle zeroed, which locks rotation on that axis.
 */
using UnityEngine;

public class BillboardUpdated : MonoBehaviour
{
    public bool rotateOnX = true;
    public bool rotateOnY = true;
    public bool rotateOnZ = true;
    
    void Update()
    {
        // LookRotation of the vector toward the camera points this object's +Z at the camera. Each
        // disabled axis is then zeroed in turn on the Euler angles read back from the quaternion.
        Quaternion cameraTransformRotation = Quaternion.LookRotation(Camera.main.transform.position - transform.position);

        if (!rotateOnX)
        {
            cameraTransformRotation.eulerAngles = new Vector3(0,cameraTransformRotation.eulerAngles.y,cameraTransformRotation.eulerAngles.z);
        }
        if (!rotateOnY)
        {
            cameraTransformRotation.eulerAngles = new Vector3(cameraTransformRotation.eulerAngles.x,0,cameraTransformRotation.eulerAngles.z);
        }
        if (!rotateOnZ)
        {
            cameraTransformRotation.eulerAngles = new Vector3(cameraTransformRotation.eulerAngles.x,cameraTransformRotation.eulerAngles.y,0);
        }
        
        transform.rotation = cameraTransformRotation;
    }
}
