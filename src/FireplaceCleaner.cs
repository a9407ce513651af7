/*
 * Runs a click-to-clean round on a fireplace. Update polls the left mouse button, raycasts at the
 * cursor's world point and, when the hit object is fireplaceOuter or fireplaceInner, calls
 * ApplyProgress. Each accepted click fades the inner sprite and counts toward the next progress
 * square, which turns red once clicksPerSquare clicks have built up. Filling the last square calls
 * FireplaceCleaned, which hides the inner object, adds points and enables the continue button.
 * OnContinueButtonClick spends points to raise the level, the clicks per square and the cost,
 * recomputes fadePerClick and resets the round, while the shop's auto-clicker flag removes the
 * one-second cooldown and adds five extra clicks per click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class FireplaceCleaner : MonoBehaviour
{
    public GameObject fireplaceOuter;
    public GameObject fireplaceInner;
    public GameObject[] progressSquares;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI progressText;
    public Button continueButton;

    /// <summary>
    /// Next square to paint and count of finished squares; the round is complete when it reaches
    /// maxProgress, taken from progressSquares.Length in Start.
    /// </summary>
    private int currentProgress = 0;
    private int maxProgress;
    private int currentClicksOnSquare = 0;
    private int clicksPerSquare = 1;
    /// <summary>
    /// Kept apart from the renderer's colour and reset to 1 per round. At level 1 it falls by 0.2
    /// per click, so it is at or near zero after five clicks, however many squares there are.
    /// </summary>
    private float innerAlpha = 1f;
    private float fadePerClick = 0.2f;
    /// <summary>
    /// Cleared by ClickCooldown and checked in Update before any raycast.
    /// </summary>
    private bool _canClick = true;

    private SpriteRenderer innerRenderer;
    private int playerPoints = 0;
    private int level = 1;
    private int continueCost = 5;
    public TextMeshProUGUI autoClickerText;

    void Start()
    {
        if (fireplaceInner != null)
        {
            innerRenderer = fireplaceInner.GetComponent<SpriteRenderer>();
        }
        maxProgress = progressSquares.Length;

        if (continueButton != null)
        {
            continueButton.interactable = false;
            UpdateContinueButtonText();
        }

        UpdateTimerText();
        UpdateProgressText();
        UpdateAutoClickerStatus();
    }

    void Update()
    {
        // Обработка кликов с учетом авто-кликера
        if (Input.GetMouseButtonDown(0) && _canClick && currentProgress < maxProgress)
        {
            // ScreenToWorldPoint returns a Vector3, which is narrowed to Vector2 here and drops z;
            // Camera.main must exist for this to work.
            Vector2 mousePos2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-length direction makes the ray return the collider lying under the point
            // itself.
            RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);

            if (hit.collider != null)
            {
                // Clicks on any other collider do nothing and start no cooldown.
                if (hit.collider.gameObject == fireplaceOuter || hit.collider.gameObject == fireplaceInner)
                {
                    ApplyProgress();
                    
                    // Авто-кликер только отключает задержку, но не дает иммунитет
                    if (!ShopManager.hasAutoClicker)
                    {
                        StartCoroutine(ClickCooldown());
                    }
                }
            }
        }
    }

    void ApplyProgress()
    {
        currentClicksOnSquare++;
        
        // БОНУС АВТО-КЛИКА: +5 кликов за каждый клик игрока
        if (ShopManager.hasAutoClicker)
        {
            // Each click then counts as 6: at level 3 that reaches the required 3 in one click,
            // and the surplus is lost when the counter resets to 0.
            currentClicksOnSquare += 5;
            Debug.Log("Авто-кликер: +5 кликов!");
        }

        if (innerRenderer != null)
        {
            // fadePerClick is already 0.2 / clicksPerSquare after a purchase, so at level 2 each
            // click fades 0.1; Max keeps alpha from going below zero.
            innerAlpha -= fadePerClick;
            innerAlpha = Mathf.Max(innerAlpha, 0f);
            Color newColor = innerRenderer.color;
            newColor.a = innerAlpha;
            innerRenderer.color = newColor;
        }

        // The length check keeps the index inside the array.
        if (currentClicksOnSquare >= clicksPerSquare && currentProgress < progressSquares.Length)
        {
            progressSquares[currentProgress].GetComponent<SpriteRenderer>().color = Color.red;
            currentProgress++;
            currentClicksOnSquare = 0;
        }

        // Reached on the click that fills the last square; the Update guard then stops further
        // clicks until reset.
        if (currentProgress >= maxProgress)
        {
            FireplaceCleaned();
        }

        UpdateProgressText();
    }

    IEnumerator ClickCooldown()
    {
        _canClick = false;
        
        if (timerText != null)
        {
            timerText.text = "Следующий клик через: 1";
        }

        yield return new WaitForSeconds(1f);

        // When the round has finished, _canClick is left false and ResetFireplace sets it again.
        if (currentProgress < maxProgress)
        {
            _canClick = true;
            UpdateTimerText();
        }
    }

    void FireplaceCleaned()
    {
        // Level 2 earns 20.
        int pointsEarned = 10 * level;
        playerPoints += pointsEarned;

        if (fireplaceInner != null)
        {
            fireplaceInner.SetActive(false);
        }
        
        if (timerText != null)
            timerText.gameObject.SetActive(false);
        
        if (continueButton != null)
            continueButton.interactable = true;

        // Once the round is done the progress label switches to showing points instead of square
        // counts.
        UpdateProgressText();
    }

    public void OnContinueButtonClick()
    {
        // With too few points nothing changes and the button stays enabled.
        if (playerPoints >= continueCost)
        {
            playerPoints -= continueCost;
            
            clicksPerSquare++;
            level++;
            continueCost += 5;
            // At level 3 this gives about 0.067 per click, so the inner sprite takes about 15
            // clicks to fade out fully.
            fadePerClick = 0.2f / clicksPerSquare;
            
            ResetFireplace();
        }
    }

    void ResetFireplace()
    {
        if (fireplaceInner != null)
        {
            fireplaceInner.SetActive(true);
            // Alpha is reset both in the field and on the renderer, so the next click fades from
            // full opacity.
            innerAlpha = 1f;
            Color newColor = innerRenderer.color;
            newColor.a = innerAlpha;
            innerRenderer.color = newColor;
        }
        
        currentProgress = 0;
        currentClicksOnSquare = 0;

        foreach (GameObject square in progressSquares)
        {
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

        // Needed because a cooldown that ended after the last square left _canClick false.
        _canClick = true;
        
        UpdateProgressText();
    }

    void UpdateTimerText()
    {
        if (timerText != null)
        {
            if (currentProgress >= maxProgress)
            {
                // With the round complete, the counter is not shown.
                timerText.text = "Кликай!";
            }
            else
            {
                timerText.text = $"Кликай! {currentClicksOnSquare}/{clicksPerSquare}";
            }
        }
    }

    void UpdateProgressText()
    {
        if (progressText != null)
        {
            if (currentProgress >= maxProgress)
            {
                progressText.text = $"Очки: {playerPoints} (Уровень: {level})";
            }
            else
            {
                progressText.text = $"Прогресс: {currentProgress}/{maxProgress} (Уровень: {level})";
            }
        }
    }

    void UpdateContinueButtonText()
    {
        if (continueButton != null)
        {
            TextMeshProUGUI buttonText = continueButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            {
                // Shows the cost and the new clicks-per-square value, since both were raised just
                // before this runs.
                buttonText.text = $"Продолжение за \nОчки: {continueCost}\nНужно: {clicksPerSquare} кликов";
            }
        }
    }

    void UpdateAutoClickerStatus()
    {
        if (autoClickerText != null)
        {
            // Called only from Start, so it shows the flag as it stood when the scene loaded.
            autoClickerText.text = ShopManager.hasAutoClicker ? 
                "Авто-клик: активен" : "Авто-клик: неактивен";
            autoClickerText.color = ShopManager.hasAutoClicker ? 
                Color.green : Color.gray;
        }
    }
    
    /// <summary>
    /// Переходит в главное меню
    /// </summary>
    public void GoToMenu()
    {
        // Сохраняем накопленные очки в глобальный счет
        if (playerPoints > 0)
        {
            // Only positive totals are passed on.
            ScoreManager.AddFireplaceScore(playerPoints);
        }
    
        // Переходим в сцену меню
        SceneManager.LoadScene("MenuScene");
    }
}
