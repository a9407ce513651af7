using UnityEngine;

/// <summary>
/// Heart shown where the final clicker's object was clicked; it is gone after its lifetime.
/// </summary>
public class SecretClickerHeart : MonoBehaviour
{
    public void Initialize(float lifetime)
    {
        Destroy(gameObject, lifetime);
    }
}
