/*
 * Holds the score state as static fields shared across scenes: one score per mini-game, a running
 * total, and the amount spent in the shop. Games report through SavePipeScore and the Add methods,
 * each of which recomputes totalScore. The component itself only renders the breakdown into a text
 * field and can wipe every score along with the ShopManager purchase flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public static int totalScore = 0;
    public static int pipeScore = 0;
    public static int castleScore = 0;
    public static int fireplaceScore = 0;
    public static int imposterScore = 0;
    public static int secretClickerScore = 0;
    public static int spentScore = 0;

    public TextMeshProUGUI totalScoreText;

    void Start()
    {
        if (totalScoreText != null)
        {
            UpdateScoreText();
        }
    }

    /// <summary>
    /// The total is listed first, then each game's score in a fixed order.
    /// </summary>
    public void UpdateScoreText()
    {
        if (totalScoreText != null)
        {
            totalScoreText.text = string.Format("Общие очки: {0} \n", totalScore) + 
                                  string.Format("снежный замок: {0} \n", castleScore) +
                                  string.Format("чистка камина: {0} \n", fireplaceScore) +
                                  string.Format("притворщик:  {0} \n", imposterScore) +
                                  string.Format("догонялки: {0} \n", pipeScore) +
                                  string.Format("Финал: {0}", secretClickerScore);
        }
    }
    
    /// <summary>
    /// Replaces pipeScore rather than adding to it, so only the last saved run counts. Example:
    /// pipeScore 12, then a save of 8 leaves 8. A score of zero or below, or fromDeath true,
    /// changes nothing.
    /// </summary>
    public static void SavePipeScore(int score, bool fromDeath = false)
    {
        if (score > 0 && !fromDeath)
        {
            pipeScore = score;
            UpdateTotalScore();
        }
    }

    public static void AddCastleScore(int score)
    {
        castleScore += score;
        UpdateTotalScore();
    }

    public static void AddFireplaceScore(int score)
    {
        fireplaceScore += score;
        UpdateTotalScore();
    }

    public static void AddImposterScore(int score)
    {
        imposterScore += score;
        UpdateTotalScore();
    }

    public static void AddSecretClickerScore(int score)
    {
        secretClickerScore += score;
        UpdateTotalScore();
    }

    private static void UpdateTotalScore()
    {
        // totalScore is always rebuilt from the per-game scores, less what the shop took.
        totalScore = pipeScore + castleScore + fireplaceScore + imposterScore + secretClickerScore - spentScore;
    }

    /// <summary>
    /// Example: totalScore 40 and amount 30 leave total 10 and spentScore 30. Because
    /// UpdateTotalScore subtracts spentScore, the deduction survives later recomputation. When
    /// points are short it returns false and changes nothing.
    /// </summary>
    public static bool SpendPoints(int amount)
    {
        if (totalScore >= amount)
        {
            totalScore -= amount;
            spentScore += amount;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Purchase flags are cleared along with the scores, so items bought with spent points do not
    /// outlive the points.
    /// </summary>
    public void ResetAllScores()
    {
        totalScore = 0;
        pipeScore = 0;
        castleScore = 0;
        fireplaceScore = 0;
        imposterScore = 0;
        secretClickerScore = 0;
        spentScore = 0;

        ShopManager.hasShield = false;
        ShopManager.hasLaserGun = false;
        ShopManager.hasAutoClicker = false;
        ShopManager.hasSpeedBoost = false;
        ShopManager.hasSecretClicker = false;
        ShopManager.hasDog = false;

        if (totalScoreText != null)
        {
            UpdateScoreText();
        }
    }
}
