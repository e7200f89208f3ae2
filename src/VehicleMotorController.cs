using UnityEngine;

public class VehicleMotorController
{
    public GameObject NextTankNode;

    public float RotationSpeed;

    public float MovingSpeed;

    public VehicleMotorController(GameObject vehicle, float rotationSpeed, float movingSpeed, string frontWheelTag, string backWheelTag)
    {
        RotationSpeed = rotationSpeed;
        MovingSpeed = movingSpeed;
    }

    public void Motor()
    {
    }

    public void Stop()
    {
    }
}
