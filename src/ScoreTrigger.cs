/*
 * Gives the player one base point, scaled by its multiplier, when a collider tagged "Player"
 * enters this trigger.
 */
using UnityEngine;

public class ScoreTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController player = other.GetComponent<PlayerController>();
            if (player != null)
            {
                player.AddScore(1);
            }
        }
    }
}
