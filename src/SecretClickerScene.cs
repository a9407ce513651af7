/*
 * Runs a staged clicker with totalStages stages (10 by default). Each click on the clickable
 * object adds a point to both the run total and the current stage, spawns a heart and effects, and
 * rechecks the continue button. Continuing needs enough clicks and enough stage points; it adds
 * the stage reward and advances to a stage whose requirements grow with its number. UpdateUI is
 * the hub: after each change it refreshes the texts and then either finishes the game on the last
 * stage or refreshes the button. The run total goes to ScoreManager on completion or when leaving
 * early.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class SecretClickerScene : MonoBehaviour
{
    [Header("Основные объекты")]
    public GameObject clickableObject;
    public GameObject heartPrefab;
    public Button continueButton;
    public Button menuButton;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI stageText;
    public TextMeshProUGUI progressText;
    public TextMeshProUGUI continueText;
    public TextMeshProUGUI completionText;
    public GameObject completionPanel;
    
    [Header("Текстуры объекта (10 штук)")]
    public Sprite[] objectTextures;

    [Header("Визуальные эффекты")]
    public ParticleSystem clickParticle;
    public AudioClip clickSound;
    public AudioClip stageCompleteSound;

    [Header("Настройки игры")]
    public int baseClicksPerStage = 100;
    public int baseContinueCost = 50;
    public int baseStageReward = 50;
    public int totalStages = 10;
    
    private int totalScore = 0;
    private int stageScore = 0;
    private int currentStage = 1;
    private int clicksInCurrentStage = 0;
    /// <summary>
    /// This and the next two fields are derived from the base settings in CalculateStageValues.
    /// </summary>
    private int requiredClicksForStage;
    private int continueCost;
    private int stageReward;
    /// <summary>
    /// False while StageTransition flashes the object, which blocks clicks.
    /// </summary>
    private bool canClick = true;
    private bool gameCompleted = false;
    
    private SpriteRenderer objectRenderer;
    private AudioSource audioSource;
    /// <summary>
    /// Captured once in Start; ClickEffect always scales from and back to this value.
    /// </summary>
    private Vector3 originalScale;

    /// <summary>
    /// A missing SpriteRenderer or AudioSource is added so later code can use it. The game is
    /// initialised only when both buttons and the object are assigned.
    /// </summary>
    void Start()
    {
        objectRenderer = clickableObject.GetComponent<SpriteRenderer>();
        originalScale = clickableObject.transform.localScale;
        if (objectRenderer == null)
        {
            objectRenderer = clickableObject.AddComponent<SpriteRenderer>();
        }

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        if (continueButton != null && menuButton != null && clickableObject != null)
        {
            InitializeGame();
        }
    }

    void InitializeGame()
    {
        totalScore = 0;
        stageScore = 0;
        currentStage = 1;
        clicksInCurrentStage = 0;
        gameCompleted = false;

        CalculateStageValues();
        SetObjectTexture(currentStage);

        UpdateContinueButton();
        
        if (menuButton != null)
        {
            menuButton.interactable = true;
        }

        if (completionPanel != null)
        {
            completionPanel.SetActive(false);
        }
        if (completionText != null)
        {
            completionText.gameObject.SetActive(false);
        }

        UpdateUI();
    }

    /// <summary>
    /// All three values grow linearly with the stage. With the defaults, stage 3 needs 300 clicks,
    /// costs 150 and rewards 150.
    /// </summary>
    void CalculateStageValues()
    {
        requiredClicksForStage = baseClicksPerStage * currentStage;
        stageReward = baseStageReward * currentStage;
        continueCost = baseContinueCost * currentStage;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && canClick && !gameCompleted)
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A raycast with zero direction returns the collider under the point. Only a hit on
            // clickableObject itself counts, not one on its children.
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero);
            
            if (hit.collider != null && hit.collider.gameObject == clickableObject)
            {
                ProcessClick(mousePos);
            }
        }
    }

    void ProcessClick(Vector2 clickPosition)
    {
        // Clicks and stage points both rise by one and reset together, so with the defaults
        // (clicks 100 per stage, cost 50 per stage) the click count is the binding condition for
        // continuing.
        totalScore += 1;
        stageScore += 1;
        clicksInCurrentStage++;

        CreateHeart(clickPosition);
        PlayClickEffect(clickPosition);
        CheckContinueAvailability();
        UpdateUI();

        StartCoroutine(ClickEffect());
    }

    void CreateHeart(Vector2 position)
    {
        if (heartPrefab != null)
        {
            GameObject heart = Instantiate(heartPrefab, position, Quaternion.identity);
            SecretClickerHeart heartScript = heart.GetComponent<SecretClickerHeart>();
            if (heartScript == null)
            {
                heartScript = heart.AddComponent<SecretClickerHeart>();
            }
            heartScript.Initialize(1f);
        }
    }
    
    void PlayClickEffect(Vector2 position)
    {
        if (clickParticle != null)
        {
            ParticleSystem particle = Instantiate(clickParticle, position, Quaternion.identity);
            // Each particle instance is destroyed after one second.
            Destroy(particle.gameObject, 1f);
        }
        
        if (clickSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(clickSound);
        }
    }

    IEnumerator ClickEffect()
    {
        if (objectRenderer != null)
        {
            // Overlapping clicks all restore the scale taken at Start, never an enlarged one.
            clickableObject.transform.localScale = originalScale * 1.1f;
            yield return new WaitForSeconds(0.05f);
            clickableObject.transform.localScale = originalScale;
        }
    }

    void CheckContinueAvailability()
    {
        if (continueButton != null)
        {
            bool hasEnoughClicks = clicksInCurrentStage >= requiredClicksForStage;
            bool hasEnoughPoints = stageScore >= continueCost;
            bool notLastStage = currentStage < totalStages;
            
            // On the last stage the button never becomes usable here; the game ends through
            // UpdateUI instead.
            continueButton.interactable = hasEnoughClicks && hasEnoughPoints && notLastStage && !gameCompleted;
        }
    }
    
    /// <summary>
    /// Repeats the button's checks so a direct call cannot skip them. Example with the defaults: at
    /// stage 1 with 100 clicks, totalScore gains 50 and stage 2 then needs 200 clicks and costs
    /// 100. Stage points are zeroed, so leftovers do not carry over.
    /// </summary>
    public void OnContinueButtonClick()
    {
        if (clicksInCurrentStage < requiredClicksForStage)
        {
            return;
        }

        if (stageScore < continueCost)
        {
            return;
        }

        if (currentStage >= totalStages)
        {
            return;
        }
        
        if (stageCompleteSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(stageCompleteSound);
        }
        
        stageScore -= continueCost;
        totalScore += stageReward;
        
        currentStage++;
        clicksInCurrentStage = 0;
        stageScore = 0;

        CalculateStageValues();
        
        SetObjectTexture(currentStage);
        
        StartCoroutine(StageTransition());
        UpdateUI();
        UpdateContinueButton();
    }
    
    /// <summary>
    /// Three white-green flashes of 0.2 seconds each block clicks for about 0.6 seconds.
    /// </summary>
    IEnumerator StageTransition()
    {
        canClick = false;

        if (objectRenderer != null)
        {
            for (int i = 0; i < 3; i++)
            {
                objectRenderer.color = Color.white;
                yield return new WaitForSeconds(0.1f);
                objectRenderer.color = Color.green;
                yield return new WaitForSeconds(0.1f);
            }
            objectRenderer.color = Color.white;
        }
        
        canClick = true;
    }

    void SetObjectTexture(int stage)
    {
        if (objectRenderer != null && objectTextures != null && objectTextures.Length > 0)
        {
            // Stage 1 uses index 0. With 10 sprites, stage 12 is clamped to index 9.
            int textureIndex = Mathf.Clamp(stage - 1, 0, objectTextures.Length - 1);
            objectRenderer.sprite = objectTextures[textureIndex];
        }
    }

    /// <summary>
    /// gameCompleted makes this run once, even though UpdateUI calls it on every refresh after the
    /// end condition. The last stage's reward is added without paying a continue cost.
    /// </summary>
    void CompleteGame()
    {
        if (currentStage >= totalStages && clicksInCurrentStage >= requiredClicksForStage && !gameCompleted)
        {
            gameCompleted = true;
            
            totalScore += stageReward;
            
            // Clicker points go to ScoreManager only here and, for an unfinished game, in
            // OnMenuButtonClick.
            ScoreManager.AddSecretClickerScore(totalScore);

            if (continueButton != null)
            {
                continueButton.interactable = false;
                continueButton.image.color = Color.gray;
            }
            
            if (completionText != null)
            {
                completionText.text = $"ИГРА ПРОЙДЕНА!\n" +
                                     $"Итоговый счёт: {totalScore}\n" +
                                     $"Этапов пройдено: {currentStage}";
                completionText.gameObject.SetActive(true);

                StartCoroutine(CompletionAnimation());
            }

            if (completionPanel != null)
            {
                completionPanel.SetActive(true);
            }
        }
    }

    IEnumerator CompletionAnimation()
    {
        // Ten steps of 0.2 seconds last about 2 seconds, with the scale cycling through 1.0, 1.1
        // and 1.2.
        for (int i = 0; i < 10; i++)
        {
            completionText.color = i % 2 == 0 ? Color.yellow : Color.cyan;
            completionText.transform.localScale = Vector3.one * (1f + (i % 3) * 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Colours show the state: green when usable, yellow when the clicks are done but stage points
    /// are short, white otherwise.
    /// </summary>
    void UpdateContinueButton()
    {
        if (continueButton != null && continueText != null)
        {
            if (currentStage >= totalStages)
            {
                continueText.text = $"ИГРА ОКОНЧЕНА!";
                continueButton.interactable = clicksInCurrentStage >= requiredClicksForStage;
                
                if (clicksInCurrentStage >= requiredClicksForStage)
                {
                    continueButton.image.color = Color.green;
                }
            }
            else
            {
                continueText.text = $"Продолжить {currentStage + 1}\n" +
                                   $"Очки: {continueCost} очков\n" +
                                   $"Уровень: +{stageReward} очков";

                CheckContinueAvailability();
                
                if (continueButton.interactable)
                {
                    continueButton.image.color = Color.green;
                }
                else if (clicksInCurrentStage >= requiredClicksForStage)
                {
                    continueButton.image.color = Color.yellow;
                }
                else
                {
                    continueButton.image.color = Color.white;
                }
            }
        }
    }

    void UpdateUI()
    {
        if (scoreText != null)
        {
            scoreText.text = $"Всего очков: {totalScore}";
        }
        
        if (stageText != null)
        {
            stageText.text = $"Уровень: {currentStage}/{totalStages}";
        }
        
        if (progressText != null)
        {
            progressText.text = $"Прогресс: {stageScore} очков\n" +
                              $"Кликов: {clicksInCurrentStage}/{requiredClicksForStage}\n" +
                              $"Следующий уровень: +{stageReward} очков\n" +
                              $"Продолжить за: {continueCost} очков";
        }

        // Reaching the last stage's click count ends the game by any path, including the debug
        // methods.
        if (currentStage >= totalStages && clicksInCurrentStage >= requiredClicksForStage)
        {
            CompleteGame();
        }
        else
        {
            UpdateContinueButton();
        }
    }

    public void OnMenuButtonClick()
    {
        // After completion the total has already been credited, so it is not added again here.
        // Credit adds to secretClickerScore rather than replacing it.
        if (totalScore > 0 && !gameCompleted)
        {
            ScoreManager.AddSecretClickerScore(totalScore);
            Debug.Log($"Saved {totalScore} points from Secret Clicker");
        }
        SceneManager.LoadScene("MenuScene");
    }
    
    /// <summary>
    /// Points already credited to ScoreManager stay there, and finishing again credits the new
    /// total on top.
    /// </summary>
    public void OnRestartButtonClick()
    {
        InitializeGame();
    }

    public void AddDebugClicks(int amount)
    {
        clicksInCurrentStage += amount;
        UpdateUI();
    }

    public void AddDebugPoints(int amount)
    {
        totalScore += amount;
        stageScore += amount;
        UpdateUI();
    }

    /// <summary>
    /// Setting stage points to the continue cost plus 10 meets both continue conditions; on the
    /// last stage, UpdateUI then completes the game.
    /// </summary>
    public void CompleteCurrentStage()
    {
        clicksInCurrentStage = requiredClicksForStage;
        stageScore = continueCost + 10;
        UpdateUI();
    }
}
