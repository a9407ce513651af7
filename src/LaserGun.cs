using UnityEngine;

/// <summary>
/// Laser gun bought in the shop; PlayerController carries it on the player and switches it on
/// only while run time is left.
/// </summary>
public class LaserGun : MonoBehaviour
{
}
