/*
 * Fills a freshly emptied scene for SceneManager.LoadScene, which Program installs as the scene
 * builder. Each scene method makes its objects, adds the game scripts and wires their public
 * fields and button handlers before the first frame runs Start. Creation order matters: it is the
 * order in which frames visit behaviours and show prints objects, and a click picks the last made
 * collider under the mouse. Panels start inactive, and templates taken out with Engine.Prefab get
 * no frames until copied.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds each scene as its scene file would: the objects with their components and blank
/// placeholder art, the fields that the scripts read, and the handler of every button.
/// </summary>
public static class Scenes
{
    public static void Build(string sceneName)
    {
        switch (sceneName)
        {
            case "MenuScene":
                Menu();
                break;
            case "PipeScene":
                Pipes();
                break;
            case "CastleScene":
                Castle();
                break;
            case "FireplaceScene":
                Fireplace();
                break;
            case "ImposterScene":
                Imposter();
                break;
            case "SecretClickerScene":
                SecretClicker();
                break;
            // An unknown name leaves the scene empty, since LoadScene has already destroyed the
            // old objects and set the active scene's name.
            default:
                Console.WriteLine($"Нет сцены {sceneName}");
                break;
        }
    }

    static void Menu()
    {
        ScoreManager scoreManager = new GameObject("ScoreManager").AddComponent<ScoreManager>();
        scoreManager.totalScoreText = AddText("TotalScore");
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        menu.scoreManager = scoreManager;
        AddButton("Pipes", "Догонялки", () => menu.LoadScene("PipeScene"));
        AddButton("Castle", "Снежный замок", () => menu.LoadScene("CastleScene"));
        AddButton("Fireplace", "Чистка камина", () => menu.LoadScene("FireplaceScene"));
        AddButton("Imposter", "Притворщик", () => menu.LoadScene("ImposterScene"));

        ShopManager shop = new GameObject("ShopManager").AddComponent<ShopManager>();
        // The SecretLevel button starts with an empty label; the shop keeps it together with the
        // locked and unlocked sprites.
        shop.secretLevelButton = AddButton("SecretLevel", "", () => menu.LoadScene("SecretClickerScene"));
        shop.lockedButtonSprite = new Sprite { name = "Locked" };
        shop.unlockedButtonSprite = new Sprite { name = "Unlocked" };
        AddButton("Shop", "Магазин", shop.OpenShop);
        AddButton("Reset", "Сбросить всё", scoreManager.ResetAllScores);

        // Everything from here is parented to the inactive shop panel. These buttons are therefore
        // not active in the hierarchy, and Run's press refuses them until the panel is switched
        // on.
        shop.shopPanel = AddPanel("ShopPanel");
        shop.shieldPriceText = AddText("ShieldPrice", shop.shopPanel);
        shop.buyShieldButton = AddButton("BuyShield", "", shop.BuyShield, shop.shopPanel);
        shop.autoClickerPriceText = AddText("AutoClickerPrice", shop.shopPanel);
        shop.buyAutoClickerButton = AddButton("BuyAutoClicker", "", shop.BuyAutoClicker, shop.shopPanel);
        shop.laserGunPriceText = AddText("LaserGunPrice", shop.shopPanel);
        shop.buyLaserGunButton = AddButton("BuyLaserGun", "", shop.BuyLaserGun, shop.shopPanel);
        shop.secretClickerPriceText = AddText("SecretClickerPrice", shop.shopPanel);
        shop.buySecretClickerButton = AddButton("BuySecretClicker", "", shop.BuySecretClicker, shop.shopPanel);
        shop.dogPriceText = AddText("DogPrice", shop.shopPanel);
        shop.buyDogButton = AddButton("BuyDog", "", shop.BuyDog, shop.shopPanel);
        AddButton("CloseShop", "Закрыть", shop.CloseShop, shop.shopPanel);
    }

    static void Pipes()
    {
        GameObject playerObject = AddSprite("Player", 0f, 0f, Color.white);
        // Run finds the player for hit and pass by this tag, not by name.
        playerObject.tag = "Player";
        playerObject.AddComponent<Rigidbody2D>();
        PlayerController player = playerObject.AddComponent<PlayerController>();
        AddSprite("Ground", 0f, -5f, Color.gray).tag = "Ground";
        AddSprite("Pipe", 4f, -3f, Color.green).tag = "Pipe";
        // The gap has a collider but no sprite, so show does not list it; pass sends
        // OnTriggerEnter2D to its ScoreTrigger.
        GameObject gap = new GameObject("Gap");
        gap.transform.position = new Vector3(4f, 0f, 0f);
        gap.AddComponent<BoxCollider2D>();
        gap.AddComponent<ScoreTrigger>();

        player.scoreText = AddText("Score");
        player.timerText = AddText("Timer");
        player.upgradeLevelText = AddText("UpgradeLevel");
        player.pauseButton = AddButton("Pause", "Пауза", player.TogglePause);
        player.pausePanel = AddPanel("PausePanel");
        AddText("PauseMessage", player.pausePanel).text = "Пауза!";
        player.upgradeButton = AddButton("Upgrade", "", player.BuyUpgrade, player.pausePanel);
        // The upgrade button is hidden on its own as well as through the closed pause panel, so
        // activating the panel alone does not show it.
        player.upgradeButton.gameObject.SetActive(false);
        AddButton("Resume", "Продолжить", player.ResumeGame, player.pausePanel);
        AddButton("SaveAndExit", "Сохранить и выйти", player.SaveAndExitToMenu, player.pausePanel);
        player.deathPanel = AddPanel("DeathPanel");
        AddButton("Restart", "Заново", player.RestartGame, player.deathPanel);
        AddButton("Menu", "Меню", player.GoToMenu, player.deathPanel);

        // Shield and laser gun are made without colliders and then taken out of the scene's object
        // list, so they get no frames and are not printed. Copies made with Instantiate join the
        // scene, since every new GameObject adds itself.
        player.shieldObject = Engine.Prefab(AddSprite("Shield", 0f, 0f, Color.cyan, false));
        GameObject laserGun = AddSprite("LaserGun", 0f, 0f, Color.red, false);
        laserGun.AddComponent<LaserGun>();
        player.laserGunPrefab = Engine.Prefab(laserGun);
    }

    static void Castle()
    {
        CastleClicker castle = AddSprite("Castle", 0f, 3f, Color.white).AddComponent<CastleClicker>();
        castle.castleTextures = new[] { new Sprite { name = "Castle1" }, new Sprite { name = "Castle2" } };
        // Damage squares have no colliders, so a click at their positions misses them. The castle
        // at (0, 3) keeps its default 1 by 1 box.
        castle.damageSquares = AddSquares(5, false);
        castle.timerText = AddText("Timer");
        castle.scoreText = AddText("Score");
        castle.continueButton = AddButton("Continue", "", castle.OnContinueButtonClick);
        AddButton("Menu", "Меню", castle.GoToMenu);
    }

    static void Fireplace()
    {
        FireplaceCleaner cleaner = new GameObject("FireplaceCleaner").AddComponent<FireplaceCleaner>();
        cleaner.fireplaceOuter = AddSprite("Outer", 0f, 3f, Color.gray);
        cleaner.fireplaceOuter.AddComponent<ClickForwarderClickForwarder>().fireplaceCleaner = cleaner;
        // Inner sits on the same point as Outer and is made after it. While Inner is active, a
        // click at (0, 3) hits Inner's collider; Outer is reached only when Inner is inactive or
        // its collider is disabled.
        cleaner.fireplaceInner = AddSprite("Inner", 0f, 3f, new Color(0.2f, 0.2f, 0.2f));
        cleaner.progressSquares = AddSquares(5, false);
        cleaner.timerText = AddText("Timer");
        cleaner.progressText = AddText("Progress");
        cleaner.autoClickerText = AddText("AutoClicker");
        cleaner.continueButton = AddButton("Continue", "", cleaner.OnContinueButtonClick);
        AddButton("Menu", "Меню", cleaner.GoToMenu);
    }

    static void Imposter()
    {
        ImposterGame game = new GameObject("ImposterGame").AddComponent<ImposterGame>();
        // The four squares keep colliders so clicks reach them. SquareClick goes on the first
        // three and NewBehaviourScript on the fourth, each pointed at the same game.
        game.squares = AddSquares(4, true);
        foreach (GameObject square in game.squares.Take(3))
        {
            square.AddComponent<SquareClick>().gameManager = game;
        }
        game.squares[3].AddComponent<NewBehaviourScript>().gameManager = game;
        game.scoreText = AddText("Score");
        AddButton("Menu", "Меню", game.GoToMenu);
    }

    static void SecretClicker()
    {
        SecretClickerScene clicker = new GameObject("SecretClicker").AddComponent<SecretClickerScene>();
        clicker.clickableObject = AddSprite("Object", 0f, 3f, Color.white);
        clicker.objectTextures = Enumerable.Range(1, 10).Select(i => new Sprite { name = "Object" + i }).ToArray();
        // The heart template is removed from the scene at once, so only its copies are ever
        // updated or shown.
        clicker.heartPrefab = Engine.Prefab(AddSprite("Heart", 0f, 0f, Color.red, false));
        clicker.scoreText = AddText("Score");
        clicker.stageText = AddText("Stage");
        clicker.progressText = AddText("Progress");
        clicker.completionPanel = AddPanel("CompletionPanel");
        clicker.completionText = AddText("Completion", clicker.completionPanel);
        clicker.continueButton = AddButton("Continue", "", clicker.OnContinueButtonClick);
        // GetComponentInChildren returns nothing for inactive objects, so the label is fetched
        // here while the button is still active.
        clicker.continueText = clicker.continueButton.GetComponentInChildren<TextMeshProUGUI>();
        clicker.menuButton = AddButton("Menu", "Меню", clicker.OnMenuButtonClick);
        AddButton("Restart", "Заново", clicker.OnRestartButtonClick);
        AddButton("AddClicks", "+100 кликов", () => clicker.AddDebugClicks(100));
        AddButton("AddPoints", "+100 очков", () => clicker.AddDebugPoints(100));
        AddButton("CompleteStage", "Пройти этап", clicker.CompleteCurrentStage);
    }

    static GameObject AddObject(string name, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        // With no parent the object stays at top level. SetParent keeps the world position, which
        // for a new object is the origin.
        obj.transform.SetParent(parent?.transform);
        return obj;
    }

    static TextMeshProUGUI AddText(string name, GameObject parent = null)
    {
        return AddObject(name, parent).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// A button with an image and its label as the child NAMEText.
    /// </summary>
    static Button AddButton(string name, string label, Action onClick, GameObject parent = null)
    {
        GameObject obj = AddObject(name, parent);
        obj.AddComponent<Image>();
        Button button = obj.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // Show reads this child for the button's label, turning line breaks into a slash.
        AddText(name + "Text", obj).text = label;
        return button;
    }

    static GameObject AddPanel(string name)
    {
        GameObject panel = new GameObject(name);
        // Panels have no parent, so switching one off hides it and every object under it.
        panel.SetActive(false);
        return panel;
    }

    static GameObject AddSprite(string name, float x, float y, Color color, bool withCollider = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0f);
        SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = name };
        renderer.color = color;
        if (withCollider)
        {
            obj.AddComponent<BoxCollider2D>();
        }
        return obj;
    }

    static GameObject[] AddSquares(int count, bool withColliders)
    {
        // Squares sit in a row at y = -2, two units apart: x = 2i - 6 puts five squares at -4, -2,
        // 0, 2 and 4.
        return Enumerable.Range(1, count).Select(i => AddSprite("Square" + i, 2f * i - 6f, -2f, Color.gray, withColliders)).ToArray();
    }
}
