/*
 * Turns a steering wheel model to follow steer input, at 540° per unit of input, about the one
 * local axis chosen in _carInWheelAxie. The other two Euler angles keep their current values.
 */
using UnityEngine;

public class CarInWheel : MonoBehaviour
{

    public CarInWheelAxie _carInWheelAxie;
    void Update()
    {
        switch (_carInWheelAxie)
        {
            case CarInWheelAxie.X:
                transform.localRotation = Quaternion.Euler(TouchUIManager.Instance().GetSteerInput() * 540, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z);
                break;
            case CarInWheelAxie.Y:
                transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, TouchUIManager.Instance().GetSteerInput() * 540, transform.localRotation.eulerAngles.z);
                break;

            case CarInWheelAxie.Z:
                transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, TouchUIManager.Instance().GetSteerInput() * 540);
                break;
            // Any other axis value leaves the wheel untouched.
            default:

                break;

        }
    }
}
