using UnityEngine;

/// <summary>
/// The camera that follows the player car. BackWard clears SWITCH on every toggle.
/// </summary>
public class VehicleCamera : MonoBehaviour
{
    public static bool SWITCH = false;
}
