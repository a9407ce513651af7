/*
 * Runs a points shop for one-time upgrades whose ownership lives in static flags, so every
 * instance and any other script see the same state. Start looks up a ScoreManager, writes the
 * price labels, and sets each buy button and the secret level button. Each Buy method spends
 * points through the static ScoreManager.SpendPoints. Only if that succeeds does it set its flag
 * and refresh the score text and buttons. Buttons are enabled by comparing ScoreManager.totalScore
 * with the price, so they must be refreshed whenever the score changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopManager : MonoBehaviour
{
    public GameObject shopPanel;
    public TextMeshProUGUI shieldPriceText;
    public TextMeshProUGUI autoClickerPriceText;
    public TextMeshProUGUI speedBoostPriceText;
    public Button buyShieldButton;
    public Button buyAutoClickerButton;
    public Button buySpeedBoostButton;
    
    /// <summary>
    /// Static, so ownership is shared by all ShopManager instances and outlives this component;
    /// nothing here sets them back to false.
    /// </summary>
    public static bool hasShield = false;
    public static bool hasAutoClicker = false;
    public static bool hasSpeedBoost = false;
    
    /// <summary>
    /// Found in Start and used only to refresh score text, since spending and the total go through
    /// static ScoreManager members.
    /// </summary>
    private ScoreManager scoreManager;

    public TextMeshProUGUI laserGunPriceText;
    public Button buyLaserGunButton;
    public static bool hasLaserGun = false;

    public TextMeshProUGUI secretClickerPriceText;
    public Button buySecretClickerButton;
    public static bool hasSecretClicker = false;
    public Button secretLevelButton;
    public Sprite lockedButtonSprite;
    public Sprite unlockedButtonSprite;

    public TextMeshProUGUI dogPriceText;
    public Button buyDogButton;
    public static bool hasDog = false;

    /// <summary>
    /// Prices in points, editable in the Inspector; the same value feeds the labels, the enable
    /// check and the spend, so they stay consistent.
    /// </summary>
    public int shieldPrice = 100;
    public int autoClickerPrice = 500;
    public int speedBoostPrice = 300;
    public int laserGunPrice = 200;
    public int secretClickerPrice = 10000;
    public int dogPrice = 50;

    private void Start()
    {
        // Picks up an active ScoreManager, or null if the scene has none, in which case score text
        // is not refreshed here.
        scoreManager = FindObjectOfType<ScoreManager>();
        UpdatePrices();
        UpdateButtons();
        UpdateSecretLevelButton();
    }
    
    public void OpenShop()
    {
        if (shopPanel != null)
        {
            shopPanel.SetActive(true);
            // The score may have changed while the panel was hidden, so affordability is
            // recomputed on every open.
            UpdateButtons();
        }
    }
    
    public void CloseShop()
    {
        if (shopPanel != null)
        {
            shopPanel.SetActive(false);
        }
    }
    
    /// <summary>
    /// Writes a name and price label for each item; any label left unassigned is skipped rather
    /// than throwing.
    /// </summary>
    private void UpdatePrices()
    {
        if (shieldPriceText != null)
            shieldPriceText.text = $"щит\n{shieldPrice} очков";
        
        if (autoClickerPriceText != null)
            autoClickerPriceText.text = $"авто-кликер\n{autoClickerPrice} очков";

        if (laserGunPriceText != null)
            laserGunPriceText.text = $"Лазерная пушка\n{laserGunPrice} очков";
        
        if (secretClickerPriceText != null)
            secretClickerPriceText.text = $"финальный кликер\n{secretClickerPrice} очков";

        if (dogPriceText != null)
        dogPriceText.text = $"Собака помощи\n{dogPrice} очков";

    }
    

    
    /// <summary>
    /// A buy button is enabled only when the item is not owned and totalScore is at least its
    /// price: with shieldPrice 100, a score of 99 disables it and 100 enables it. Owned items show
    /// the bought text instead of the price.
    /// </summary>
    private void UpdateButtons()
    {
        if (buyShieldButton != null)
        {
            buyShieldButton.interactable = !hasShield && ScoreManager.totalScore >= shieldPrice;
            TextMeshProUGUI buttonText = buyShieldButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
                buttonText.text = hasShield ? "Куплено" : $"Купить ({shieldPrice})";
        }
        
        if (buyAutoClickerButton != null)
        {
            buyAutoClickerButton.interactable = !hasAutoClicker && ScoreManager.totalScore >= autoClickerPrice;
            TextMeshProUGUI buttonText = buyAutoClickerButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
                buttonText.text = hasAutoClicker ? "Куплено" : $"Купить ({autoClickerPrice})";
        }

        if (buyLaserGunButton != null)
        {
            buyLaserGunButton.interactable = !hasLaserGun && ScoreManager.totalScore >= laserGunPrice;
            TextMeshProUGUI buttonText = buyLaserGunButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
                buttonText.text = hasLaserGun ? "Куплено" : $"Купить ({laserGunPrice})";
        }
        
        if (buySecretClickerButton != null)
    {
        buySecretClickerButton.interactable = !hasSecretClicker && ScoreManager.totalScore >= secretClickerPrice;
        TextMeshProUGUI buttonText = buySecretClickerButton.GetComponentInChildren<TextMeshProUGUI>();
        if (buttonText != null)
            buttonText.text = hasSecretClicker ? "Куплено" : $"Купить ({secretClickerPrice})";
    }

    if (buyDogButton != null)
        {
            buyDogButton.interactable = !hasDog && ScoreManager.totalScore >= dogPrice;
            TextMeshProUGUI buttonText = buyDogButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            buttonText.text = hasDog ? "Куплено" : $"купить ({dogPrice})";
        }
    }
    
    /// <summary>
    /// Because of the short-circuit, SpendPoints is not called for an owned item, so it is not
    /// charged again; a false result from SpendPoints leaves the flag and buttons unchanged.
    /// </summary>
    public void BuyShield()
    {
        if (!hasShield && ScoreManager.SpendPoints(shieldPrice))
        {
            hasShield = true;
            Debug.Log($"Щит куплен! Покупка преобретена: {ScoreManager.totalScore}");
            UpdateScoreDisplay();
            UpdateButtons();
        }
    }
    
    public void BuyAutoClicker()
    {
        if (!hasAutoClicker && ScoreManager.SpendPoints(autoClickerPrice))
        {
            hasAutoClicker = true;
            Debug.Log($"Авто-кликер приобретён! Гарантия возврата 0%: {ScoreManager.totalScore}");
            UpdateScoreDisplay();
            UpdateButtons();
        }
    }

    /// <summary>
    /// Besides the usual refresh, updates the secret level button, since its state depends only on
    /// this flag.
    /// </summary>
    public void BuySecretClicker()
{
    if (!hasSecretClicker && ScoreManager.SpendPoints(secretClickerPrice))
    {
        hasSecretClicker = true;
        Debug.Log($"Финальный кликер куплен! Очков: {ScoreManager.totalScore}");
        UpdateSecretLevelButton();
        UpdateScoreDisplay();
        UpdateButtons();
    }
}

    public void BuyDog()
{
    if (!hasDog && ScoreManager.SpendPoints(dogPrice))
    {
        hasDog = true;
        Debug.Log($"Пёс помощи куплен! Очков: {ScoreManager.totalScore}");
        UpdateScoreDisplay();
        UpdateButtons();
    }
}

    /// <summary>
    /// Shows the secret level button as locked or unlocked from hasSecretClicker; when locked, its
    /// text advertises secretClickerPrice.
    /// </summary>
    private void UpdateSecretLevelButton()
{
    if (secretLevelButton != null)
    {
        // Кнопка доступна только если куплено
        secretLevelButton.interactable = hasSecretClicker;
        
        // Меняем спрайт
        Image buttonImage = secretLevelButton.GetComponent<Image>();
        if (buttonImage != null)
        {
            buttonImage.sprite = hasSecretClicker ? unlockedButtonSprite : lockedButtonSprite;
        }
        
        // Меняем текст
        TextMeshProUGUI buttonText = secretLevelButton.GetComponentInChildren<TextMeshProUGUI>();
        if (buttonText != null)
        {
            if (hasSecretClicker)
            {
                buttonText.text = $"финал\nкликер";
                buttonText.color = Color.green;
            }
            else
            {
                buttonText.text = $"Купить\n{secretClickerPrice} очков";
                buttonText.color = Color.gray;
            }
        }
    }
}
    /// <summary>
    /// Refreshes score text through the cached ScoreManager when it has a text field, and through a
    /// MenuManager looked up anew on each call, if one exists.
    /// </summary>
    private void UpdateScoreDisplay()
{
    // Находим ScoreManager и обновляем его отображение
    if (scoreManager != null && scoreManager.totalScoreText != null)
    {
        scoreManager.UpdateScoreText();
    }
    
    // Также обновляем через MenuManager
    MenuManager menuManager = FindObjectOfType<MenuManager>();
    if (menuManager != null)
    {
        menuManager.UpdateScoreDisplay();
    }
    
    // Или напрямую обновляем Total Score Text в текущей сцене
    if (scoreManager != null && scoreManager.totalScoreText != null)
    {
        scoreManager.UpdateScoreText();
    }
}

   /// <summary>
   /// Same pattern as BuyShield: spending must succeed before the flag is set and the display
   /// refreshed.
   /// </summary>
   public void BuyLaserGun()
{
    if (!hasLaserGun && ScoreManager.SpendPoints(laserGunPrice))
    {
        hasLaserGun = true;
        Debug.Log($"Лазерная пушка куплена! Взимаем очки: {ScoreManager.totalScore}");
        UpdateScoreDisplay();
        UpdateButtons();
    }
}
}
