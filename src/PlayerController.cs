/*
 * Runs a one-button flying round: each left click pushes the body upward, a coroutine counts the
 * round down once per second, and a crash into ground or a pipe ends the run unless a shop-bought
 * shield absorbs it. Points arrive through AddScore, scaled by pointsPerPipe, and can be spent
 * from the pause menu on upgrades that raise that multiplier and add time. Time.timeScale doubles
 * as the pause flag: the time-up, death and pause paths set it to 0 and TogglePause reads it back,
 * while the menu and restart paths set it to 1 before loading a scene. Leaving for the menu hands
 * the score to ScoreManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this with GetComponent, so any Inspector value is replaced.
    /// </summary>
    public Rigidbody2D rb;
    public float jumpForce = 2.5f;
    public GameObject deathPanel;
    public GameObject pausePanel;
    public Button pauseButton;
    public TextMeshProUGUI scoreText;

    private int score = 0;
    
    public TextMeshProUGUI timerText;
    /// <summary>
    /// Seeds timeLeft on each StartTimer, so 30 gives a 30-second round before upgrades add time.
    /// </summary>
    public float gameTime = 30f;
    /// <summary>
    /// timeLeft &gt; 0 is the "round still running" test for the shield, the laser gun, the
    /// shield's crash check, the pause text and the upgrade button.
    /// </summary>
    private float timeLeft;
    /// <summary>
    /// Cleared by time-up, death and pause so the countdown loop exits at its next check.
    /// </summary>
    private bool isTimerRunning;
    
    public GameObject shieldObject;
    
    private GameObject currentShield;
    /// <summary>
    /// True while the shield can still absorb one crash; the first crash clears it for the rest of
    /// the scene.
    /// </summary>
    private bool shieldActive = false;
    
    public GameObject laserGunPrefab;
    private GameObject currentLaserGun;
    private LaserGun laserGunScript;
    
    public Button upgradeButton;
    public TextMeshProUGUI upgradeLevelText;
    private int upgradeLevel = 1;
    /// <summary>
    /// Starts at 10 and rises by 10 with each purchase in BuyUpgrade.
    /// </summary>
    private int upgradeCost = 10;
    /// <summary>
    /// Multiplies every AddScore call; each upgrade raises it by one.
    /// </summary>
    private int pointsPerPipe = 1;

    /// <summary>
    /// Both panels are hidden first so nothing is left showing from the scene's saved state; the
    /// shield and gun are created from the shop flags once per scene load.
    /// </summary>
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (deathPanel != null)
        {
            deathPanel.SetActive(false);
        }
        if (pausePanel != null)
        {
            pausePanel.SetActive(false);
        }

        UpdateScoreText();

        StartTimer();
        
        CheckAndActivateShield();
        CheckAndActivateLaserGun();
        
        UpdateUpgradeUI();
    }

    void StartTimer()
    {
        timeLeft = gameTime;
        isTimerRunning = true;
        UpdateTimerText();
        StartCoroutine(TimerCountdown());
    }

    /// <summary>
    /// Each pass waits one scaled second, so while Time.timeScale is 0 the wait does not finish.
    /// With gameTime 30 there are 30 ticks down to 0, then TimeIsUp. The flag is tested only before
    /// each wait, so a tick can still land after isTimerRunning is cleared; PauseGame avoids that
    /// by stopping the coroutine outright.
    /// </summary>
    IEnumerator TimerCountdown()
    {
        while (isTimerRunning && timeLeft > 0)
        {
            yield return new WaitForSeconds(1f);
            timeLeft--;
            UpdateTimerText();

            if (timeLeft <= 0)
            {
                TimeIsUp();
            }
        }
    }

    void UpdateTimerText()
    {
        if (timerText != null)
        {
            // CeilToInt rounds a fractional time up, e.g. a gameTime of 29.5 shows as 30.
            timerText.text = "Время: " + Mathf.CeilToInt(timeLeft).ToString();
        }
    }

    void TimeIsUp()
    {
        isTimerRunning = false;
        ShowTimeUpPanel();
    }

    /// <summary>
    /// Time-up reuses the pause panel with fixed text and no score line, and disables the pause
    /// button so the round cannot be resumed from it.
    /// </summary>
    void ShowTimeUpPanel()
    {
        Time.timeScale = 0;
        
        if (pausePanel != null)
        {
            pausePanel.SetActive(true);
            TextMeshProUGUI pauseText = pausePanel.GetComponentInChildren<TextMeshProUGUI>();
            if (pauseText != null)
            {
                pauseText.text = "Пауза!";
            }
        }
        
        if (pauseButton != null)
        {
            pauseButton.interactable = false;
        }
    }

    void Update()
    {
        // Shield and gun visibility are re-evaluated every frame from timeLeft, so both disappear
        // as soon as time runs out.
        UpdateShieldVisibility();
        UpdateLaserGun();
        
        if (Input.GetMouseButtonDown(0))
        {
            // An impulse adds to the current velocity rather than replacing it.
            rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
        }
    }

    void CheckAndActivateShield()
    {
        if (ShopManager.hasShield && shieldObject != null)
        {
            currentShield = Instantiate(shieldObject, transform.position, Quaternion.identity);
            // Parenting makes the shield follow the player; the localPosition and 1.2 scale then
            // centre it and make it slightly larger than the player.
            currentShield.transform.SetParent(transform);
            currentShield.transform.localPosition = Vector3.zero;
            currentShield.transform.localScale = Vector3.one * 1.2f;
            shieldActive = true;
        }
        else
        {
            Debug.Log("Щит не активен.");
        }
    }

    void UpdateShieldVisibility()
    {
        if (currentShield != null)
        {
            // A shield that has absorbed a crash stays hidden because shieldActive is false.
            bool showShield = shieldActive && timeLeft > 0;
            currentShield.SetActive(showShield);
        }
    }

    void CheckAndActivateLaserGun()
    {
        if (ShopManager.hasLaserGun == true && laserGunPrefab != null)
        {
            currentLaserGun = Instantiate(laserGunPrefab, transform.position, Quaternion.identity);
            currentLaserGun.transform.parent = transform;
            // Places the gun 0.3 units above the player's origin in the player's local space.
            currentLaserGun.transform.localPosition = new Vector3(0, 0.3f, 0);
            
            laserGunScript = currentLaserGun.GetComponent<LaserGun>();
        }
    }

    void UpdateLaserGun()
    {
        if (currentLaserGun != null)
        {
            bool gameRunning = timeLeft > 0;
            currentLaserGun.SetActive(gameRunning);
            
            if (laserGunScript != null)
            {
                // The object and the LaserGun component are switched together, so the gun neither
                // shows nor runs once time is up.
                laserGunScript.enabled = gameRunning;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only colliders tagged "Ground" or "Pipe" matter. The first such crash with a live shield
        // consumes the shield and returns before ShowDeathPanel; the next crash shows the death
        // panel. Once time has run out the shield no longer protects.
        if (collision.gameObject.CompareTag("Ground") || collision.gameObject.CompareTag("Pipe"))
        {
            if (shieldActive && timeLeft > 0 && currentShield != null)
            {
                shieldActive = false;
                if (currentShield != null)
                {
                    currentShield.SetActive(false);
                }
                return;
            }

            ShowDeathPanel();
        }
    }

    void ShowDeathPanel()
    {
        // The countdown coroutine is left running, but its WaitForSeconds cannot finish while the
        // time scale is 0.
        Time.timeScale = 0;
        isTimerRunning = false;
        
        if (deathPanel != null)
        {
            deathPanel.SetActive(true);
        }
        
        if (pauseButton != null)
        {
            pauseButton.interactable = false;
        }
    }

    public void TogglePause()
    {
        // Any zero time scale counts as paused, whichever path set it.
        if (Time.timeScale == 0)
        {
            ResumeGame();
        }
        else
        {
            PauseGame();
        }
    }

    void PauseGame()
    {
        Time.timeScale = 0;
        isTimerRunning = false;
        // Ends TimerCountdown; ResumeGame starts a new one.
        StopAllCoroutines();
        
        if (pausePanel != null)
        {
            pausePanel.SetActive(true);
            TextMeshProUGUI pauseText = pausePanel.GetComponentInChildren<TextMeshProUGUI>();
            // The score and time summary, and the upgrade button below, appear only while time
            // remains.
            if (pauseText != null && timeLeft > 0)
            {
                pauseText.text = $"Пауза!\n Очки: {score}\n Время: {Mathf.CeilToInt(timeLeft)}";
            }
            if (upgradeButton != null && timeLeft > 0)
            {
                upgradeButton.gameObject.SetActive(true);
                UpdateUpgradeUI();
            }
        }
        
        if (pauseButton != null)
        {
            pauseButton.interactable = false;
        }
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        
        // A fresh countdown starts on every resume; pausing stopped the earlier one.
        if (timeLeft > 0)
        {
            isTimerRunning = true;
            StartCoroutine(TimerCountdown());
        }
        
        if (pausePanel != null)
        {
            pausePanel.SetActive(false);
        }
        
        if (pauseButton != null)
        {
            pauseButton.interactable = true;
        }
    }
    
    public void AddScore(int basePoints)
    {
        // Example: basePoints 1 with pointsPerPipe 3 adds 3 points.
        int pointsToAdd = basePoints * pointsPerPipe;
        score += pointsToAdd;
        UpdateScoreText();
    }

    void UpdateScoreText()
    {
        if (scoreText != null)
        {
            scoreText.text = "Очки: " + score.ToString();
        }
    }

    public int GetCurrentScore()
    {
        return score;
    }
    
    /// <summary>
    /// Example: score 25 and cost 10 leave score 15, level 2, pointsPerPipe 2, 30 more seconds and
    /// a next cost of 20. With too few points nothing changes. The pause panel's summary text is
    /// not rewritten here.
    /// </summary>
    public void BuyUpgrade()
    {
        if (score >= upgradeCost)
        {
            score -= upgradeCost;
            UpdateScoreText();
            
            upgradeLevel++;
            pointsPerPipe++;
            timeLeft += 30;
            UpdateTimerText();
            
            upgradeCost += 10;
            UpdateUpgradeUI();
        }
    }
    
    void UpdateUpgradeUI()
    {
        if (upgradeButton != null)
        {
            TextMeshProUGUI btnText = upgradeButton.GetComponentInChildren<TextMeshProUGUI>();
            if (btnText != null)
            {
                btnText.text = $"Улучшить за очки \n(+{pointsPerPipe} очки, +30 секунд)";
            }
        }
        
        if (upgradeLevelText != null)
        {
            upgradeLevelText.text = $"Уровень: {upgradeLevel}";
        }
    }

    public void GoToMenu()
    {
        // fromDeath is false, so any positive score replaces ScoreManager.pipeScore.
        ScoreManager.SavePipeScore(score, false);
        
        // Time.timeScale is global and survives a scene load, so it is reset before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// Does the same as GoToMenu.
    /// </summary>
    public void SaveAndExitToMenu()
    {
        ScoreManager.SavePipeScore(score, false);
        Time.timeScale = 1;
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// Reloading the active scene rebuilds this object, so score, upgrades and timer start fresh
    /// and the score is not saved. ShopManager's static flags survive the reload, so the shield and
    /// gun reappear.
    /// </summary>
    public void RestartGame()
    {
        if (deathPanel != null)
        {
            deathPanel.SetActive(false);
        }
        if (pausePanel != null)
        {
            pausePanel.SetActive(false);
        }
        Time.timeScale = 1;
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
