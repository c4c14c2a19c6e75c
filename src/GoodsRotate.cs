/*
 * Spins the object each frame around its own chosen axis at 180 degrees per second times
 * angleValue, so 1 gives half a turn per second; it keeps turning even when Global.isRun is off.
 */
using UnityEngine;

public class GoodsRotate : MonoBehaviour
{
    public enum AXIS
    {
        AXIS_X,
        AXIS_Y,
        AXIS_Z,
    }

    public float angleValue = 1.0f;
    public AXIS rotateAxis = AXIS.AXIS_Y;
    private Vector3 rotate = Vector3.up;
    // Use this for initialization
    void Start()
    {
        if (rotateAxis == AXIS.AXIS_X)
        {
            rotate = Vector3.right;
        }
        if (rotateAxis == AXIS.AXIS_Z)
        {
            rotate = Vector3.forward;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotate * Time.deltaTime * 180.0f * angleValue);
    }
}
