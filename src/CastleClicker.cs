/*
 * Runs a click-to-destroy round on a castle sprite. Each mouse click on the object's collider adds
 * to a per-square counter, and whenever that counter reaches clicksPerSquare the next entry of
 * damageSquares turns red. Once every square is red, the castle is hidden, points are awarded and
 * the continue button is enabled. Paying continueCost through OnContinueButtonClick raises the
 * level, the clicks needed per square and the next cost, and ResetCastle then starts a fresh
 * round. Without the shop's auto-clicker flag, each click starts a one-second cooldown that blocks
 * further clicks, and GoToMenu hands the accumulated points to ScoreManager before loading the
 * menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class CastleClicker : MonoBehaviour
{
    public GameObject[] damageSquares;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI scoreText;
    public Button continueButton;
    public Sprite[] castleTextures;

    /// <summary>
    /// Serves both as the index of the next square to paint and as the count of red squares; the
    /// round ends when it reaches maxDamage, which Start copies from damageSquares.Length.
    /// </summary>
    private int currentDamage = 0;
    private int maxDamage;
    /// <summary>
    /// Set by ClickCooldown and checked in OnMouseDown; clicks arriving while it is true are
    /// ignored.
    /// </summary>
    private bool isWaiting = false;
    private int currentClicksOnSquare = 0;
    private int clicksPerSquare = 1;
    private int playerPoints = 0;
    private int level = 1;
    /// <summary>
    /// Points, level and cost move together on each purchase: a level 1 castle pays 10, the first
    /// continue costs 5 and leaves 5 points, and level 2 then needs 2 clicks per square with a next
    /// cost of 10.
    /// </summary>
    private int continueCost = 5;

    private SpriteRenderer castleRenderer;
    /// <summary>
    /// Captured once in Start so that FlashCastle and ResetCastle can restore the tint after the
    /// red flash.
    /// </summary>
    private Color originalColor;

    void Start()
    {
        castleRenderer = GetComponent<SpriteRenderer>();
        originalColor = castleRenderer.color;
        maxDamage = damageSquares.Length;

        if (continueButton != null)
        {
            continueButton.interactable = false;
            UpdateContinueButtonText();
        }

        SetRandomCastleTexture();
        UpdateTimerText();
        UpdateScoreText();
        
        // Проверяем авто-кликер при старте
        CheckAutoClicker();
    }

    /// <summary>
    /// Проверяет, активен ли авто-кликер
    /// </summary>
    void CheckAutoClicker()
    {
        if (ShopManager.hasAutoClicker)
        {
            Debug.Log("Авто-клик активен! Нет ограничений клика.");
        }
    }

    void SetRandomCastleTexture()
    {
        if (castleTextures != null && castleTextures.Length > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // within 0 to Length - 1; the same texture can come up again on reset.
            int randomIndex = Random.Range(0, castleTextures.Length);
            castleRenderer.sprite = castleTextures[randomIndex];
        }
    }

    void OnMouseDown()
    {
        // OnMouseDown needs a collider on this object. An empty damageSquares array makes
        // maxDamage 0, so no click is ever accepted.
        if (!isWaiting && currentDamage < maxDamage)
        {
            ApplyDamage();
            
            // Авто-кликер только отключает задержку, но не дает иммунитет
            if (!ShopManager.hasAutoClicker)
            {
                StartCoroutine(ClickCooldown());
            }
        }
    }

    void ApplyDamage()
    {
        StartCoroutine(FlashCastle());

        currentClicksOnSquare++;

        // БОНУС АВТО-КЛИКА: +5 кликов за каждый клик игрока
        if (ShopManager.hasAutoClicker)
        {
            // With the bonus, each click counts as 6, so up to level 6 every click paints a
            // square. At level 3 the counter reaches 6, which is at least 3, so one square turns
            // red and the surplus of 3 is dropped by the reset to 0.
            currentClicksOnSquare += 5;
            Debug.Log("Бонус авто-клика: +5 кликов!");
        }

        if (currentClicksOnSquare >= clicksPerSquare && currentDamage < damageSquares.Length)
        {
            damageSquares[currentDamage].GetComponent<SpriteRenderer>().color = Color.red;
            currentDamage++;
            currentClicksOnSquare = 0;
        }

        // Runs in the same click that paints the last square; the guard in OnMouseDown then blocks
        // further clicks, so the castle is destroyed only once per round.
        if (currentDamage >= maxDamage)
        {
            DestroyCastle();
        }

        UpdateScoreText();
    }

    System.Collections.IEnumerator FlashCastle()
    {
        castleRenderer.color = Color.red;
        yield return new WaitForSeconds(0.3f);
        castleRenderer.color = originalColor;
    }

    System.Collections.IEnumerator ClickCooldown()
    {
        isWaiting = true;

        if (timerText != null)
        {
            timerText.text = "Следующий клик через: 1";
        }

        yield return new WaitForSeconds(1f);

        // If the castle fell during the wait, isWaiting stays true and the timer text is left
        // alone until ResetCastle clears them.
        if (currentDamage < maxDamage)
        {
            isWaiting = false;
            UpdateTimerText();
        }
    }

    void DestroyCastle()
    {
        // Reward grows with level: level 1 gives 10 and level 3 gives 30.
        int pointsEarned = 10 * level;
        playerPoints += pointsEarned;
        UpdateScoreText();

        castleRenderer.enabled = false;

        if (timerText != null)
            timerText.gameObject.SetActive(false);

        if (continueButton != null)
            continueButton.interactable = true;
    }

    public void OnContinueButtonClick()
    {
        // With too few points nothing changes, and the button stays enabled for another try.
        if (playerPoints >= continueCost)
        {
            playerPoints -= continueCost;
            UpdateScoreText();
            
            clicksPerSquare++;
            level++;
            continueCost += 5;
            
            ResetCastle();
        }
    }

    void ResetCastle()
    {
        castleRenderer.enabled = true;
        castleRenderer.color = originalColor;
        SetRandomCastleTexture();

        currentDamage = 0;
        currentClicksOnSquare = 0;

        foreach (GameObject square in damageSquares)
        {
            // Squares are always reset to gray, whatever colour they had in the scene before the
            // first round.
            square.GetComponent<SpriteRenderer>().color = Color.gray;
        }

        if (timerText != null)
        {
            timerText.gameObject.SetActive(true);
            UpdateTimerText();
        }

        if (continueButton != null)
        {
            continueButton.interactable = false;
            UpdateContinueButtonText();
        }

        // The cooldown left from the finishing click is stopped, so it cannot cut a new one short.
        StopAllCoroutines();
        isWaiting = false;
    }

    public void GoToMenu()
    {
        if (playerPoints > 0)
        {
            // Points are passed on only when positive, and the scene is loaded either way.
            ScoreManager.AddCastleScore(playerPoints);
        }
        SceneManager.LoadScene("MenuScene");
    }

    void UpdateTimerText()
    {
        if (timerText != null)
        {
            if (currentDamage >= maxDamage)
            {
                timerText.text = "Жди!";
            }
            else
            {
                timerText.text = $"Кликай! {currentClicksOnSquare}/{clicksPerSquare}";
            }
        }
    }

    void UpdateScoreText()
    {
        if (scoreText != null)
        {
            scoreText.text = $"Очки: {playerPoints} (Уровень: {level})";
        }
    }

    void UpdateContinueButtonText()
    {
        if (continueButton != null)
        {
            TextMeshProUGUI buttonText = continueButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            {
                buttonText.text = $"Продолжение за \nОчки: {continueCost}";
            }
        }
    }
}
