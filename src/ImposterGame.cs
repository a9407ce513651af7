/*
 * Runs a find-the-odd-square game. Start paints the first round and shows zero points. Each round
 * sets every square to one random colour, then lifts one randomly picked square by 0.1 in each
 * channel; with channels drawn between 0.2 and 0.8, the lighter shade stays at or below 0.9.
 * SelectSquare compares by reference, so only the imposter adds 10 points and starts a new round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Imposter room: all squares share one colour but the imposter, a slightly lighter shade;
/// picking it scores and starts a new round, picking another square scores nothing.
/// </summary>
public class ImposterGame : MonoBehaviour
{
    public GameObject[] squares;
    public TextMeshProUGUI scoreText;

    private GameObject imposter;
    private int playerPoints = 0;
    private int pointsPerFind = 10;
    private float shadeDifference = 0.1f;

    void Start()
    {
        NewRound();
        UpdateScoreText();
    }

    void NewRound()
    {
        Color baseColor = new Color(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f));
        foreach (GameObject square in squares)
        {
            square.GetComponent<SpriteRenderer>().color = baseColor;
        }

        imposter = squares[Random.Range(0, squares.Length)];
        imposter.GetComponent<SpriteRenderer>().color = new Color(baseColor.r + shadeDifference, baseColor.g + shadeDifference, baseColor.b + shadeDifference);
    }

    public void SelectSquare(GameObject square)
    {
        if (square == imposter)
        {
            playerPoints += pointsPerFind;
            UpdateScoreText();
            NewRound();
        }
    }

    public void GoToMenu()
    {
        // Zero points are not sent to ScoreManager, but the menu loads either way.
        if (playerPoints > 0)
        {
            ScoreManager.AddImposterScore(playerPoints);
        }
        SceneManager.LoadScene("MenuScene");
    }

    void UpdateScoreText()
    {
        if (scoreText != null)
        {
            scoreText.text = $"Очки: {playerPoints}";
        }
    }
}
