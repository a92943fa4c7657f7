using UnityEngine;

/// <summary>
/// Holder of a charging animation. PickRay keeps a reference to it (CAH) but reads nothing from
/// it.
/// </summary>
public class ChargingAnimHold : MonoBehaviour
{
}
