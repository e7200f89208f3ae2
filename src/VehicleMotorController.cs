using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives a vehicle toward NextTankNode. Each call of Motor turns it by RotationSpeed, a fraction of
/// the remaining turn (0.01 turns it by a hundredth), moves it forward at MovingSpeed and rolls the
/// wheels tagged with the two wheel tags under it. Stop leaves the vehicle and its wheels still.
/// </summary>
public class VehicleMotorController
{
    public GameObject NextTankNode;

    public float RotationSpeed;

    public float MovingSpeed;

    private GameObject Vehicle;

    private List<Transform> Wheels = new List<Transform>();

    public VehicleMotorController(GameObject vehicle, float rotationSpeed, float movingSpeed, string frontWheelTag, string backWheelTag)
    {
        Vehicle = vehicle;
        RotationSpeed = rotationSpeed;
        MovingSpeed = movingSpeed;
        foreach (Transform child in vehicle.GetComponentsInChildren<Transform>())
        {
            if (child.tag == frontWheelTag || child.tag == backWheelTag)
            {
                Wheels.Add(child);
            }
        }
    }

    public void Motor()
    {
        if (NextTankNode == null)
        {
            return;
        }
        Transform vehicle = Vehicle.transform;
        // Only the heading turns: the vehicle stays level on its ground.
        Vector3 direction = NextTankNode.transform.position - vehicle.position;
        direction.y = 0f;
        if (direction != Vector3.zero)
        {
            vehicle.rotation = Quaternion.Slerp(vehicle.rotation, Quaternion.LookRotation(direction), RotationSpeed);
        }
        float distance = MovingSpeed * Time.deltaTime;
        vehicle.position += vehicle.forward * distance;
        foreach (Transform wheel in Wheels)
        {
            if (wheel != null)
            {
                // A wheel of unit radius rolls one radian per unit moved.
                wheel.Rotate(distance * Mathf.Rad2Deg, 0f, 0f);
            }
        }
    }

    public void Stop()
    {
        // A launched vehicle keeps falling onto its ground but no longer slides.
        if (Vehicle != null && Vehicle.rigidbody != null)
        {
            Vehicle.rigidbody.velocity = new Vector3(0f, Vehicle.rigidbody.velocity.y, 0f);
        }
    }
}
