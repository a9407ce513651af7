using UnityEngine;

/// <summary>
/// Has no click handling of its own; fireplace clicks are detected by raycast in
/// FireplaceCleaner.Update.
/// </summary>
public class ClickForwarderClickForwarder : MonoBehaviour
{
    public FireplaceCleaner fireplaceCleaner;

    void OnMouseDown()
    {
        // Клики теперь обрабатываются через Update для поддержки авто-кликера
    }
}
