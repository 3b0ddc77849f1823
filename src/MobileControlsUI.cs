/*
 * A component with no members, so adding it changes nothing.
 */
using UnityEngine;

public class MobileControlsUI : MonoBehaviour
{
}
