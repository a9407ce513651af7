/*
 * Reports a mouse click on this object to ImposterGame.SelectSquare, passing itself.
 */
using UnityEngine;

public class SquareClick : MonoBehaviour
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
