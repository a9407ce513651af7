/*
 * Forwards mouse clicks on this object's collider to the assigned ImposterGame.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
     public ImposterGame gameManager;
    
    void OnMouseDown()
    {
        if (gameManager != null)
        {
            gameManager.SelectSquare(gameObject);
        }
    }
}
