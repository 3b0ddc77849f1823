// Stand-in for the third-party car controller: the members these scripts touch, with no driving physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public RCC_WheelCollider[] ExtraRearWheelsCollider = new RCC_WheelCollider[0];
}

public class RCC_WheelCollider : MonoBehaviour { }
