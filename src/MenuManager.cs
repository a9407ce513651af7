using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu: its buttons open the rooms and the final level, and the score text is refreshed
/// from ScoreManager.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public ScoreManager scoreManager;

    public void UpdateScoreDisplay()
    {
        if (scoreManager != null)
        {
            scoreManager.UpdateScoreText();
        }
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
