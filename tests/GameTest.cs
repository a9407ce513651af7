using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

// The game keeps its scores and purchases in statics, and so does the engine stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh game in MenuScene with no scores and no purchases, and reads
/// what the player would see.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        ScoreManager.totalScore = ScoreManager.pipeScore = ScoreManager.castleScore = 0;
        ScoreManager.fireplaceScore = ScoreManager.imposterScore = ScoreManager.secretClickerScore = 0;
        ScoreManager.spentScore = 0;
        ShopManager.hasShield = ShopManager.hasAutoClicker = ShopManager.hasLaserGun = false;
        ShopManager.hasSecretClicker = ShopManager.hasDog = false;
        Program.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// Runs the lines count times over, as one player's repeated moves.
    /// </summary>
    protected static void Repeat(int count, params string[] lines)
    {
        for (int i = 0; i < count; i++)
        {
            Run(lines);
        }
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Find(string name) => Program.Find(name);

    protected static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    protected static Button Button(string name) => Find(name).GetComponent<Button>();

    protected static TextMeshProUGUI Label(string name) => Button(name).GetComponentInChildren<TextMeshProUGUI>();

    protected static Color Colour(string name) => Find(name).GetComponent<SpriteRenderer>().color;

    protected static int Red(params string[] names) => names.Count(n => Colour(n) == Color.red);
}
