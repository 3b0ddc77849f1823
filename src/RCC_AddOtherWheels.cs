/*
 * While enabled, copies the listed wheel colliders into the parent vehicle's
 * ExtraRearWheelsCollider array, and empties that array when disabled, so these wheels count only
 * while this component is on.
 */
using UnityEngine;


public class RCC_AddOtherWheels : MonoBehaviour
{

    public RCC_WheelCollider[] otherWheelsColliders;
    private RCC_CarControllerV3 vehicle;

    void OnEnable()
    {
        if (!vehicle)
            vehicle = GetComponentInParent<RCC_CarControllerV3>();
        
        vehicle.ExtraRearWheelsCollider = new RCC_WheelCollider[otherWheelsColliders.Length];

        for (int i = 0; i < otherWheelsColliders.Length; i++)
        {
            vehicle.ExtraRearWheelsCollider[i] = otherWheelsColliders[i];
        }
    }


    void OnDisable()
    {
        vehicle.ExtraRearWheelsCollider = new RCC_WheelCollider[0];
    }
}
