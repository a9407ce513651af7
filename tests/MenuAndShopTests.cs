/*
 * Drives the menu and shop by pressing buttons, then checks the active scene, the texts, the
 * button states and the static score and purchase fields those presses change. Most points come
 * from calling ScoreManager directly instead of playing a room.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, the shop, the final level's button and the reset.
/// </summary>
public class MenuAndShopTests : GameTest
{
    [Fact]
    public void MenuOpensEachRoomAndListsEveryScoreOnItsOwnLine()
    {
        Assert.Equal("MenuScene", Scene);
        Run("press Pipes");
        Assert.Equal("PipeScene", Scene);
        Run("press Pause", "press SaveAndExit", "press Castle");
        Assert.Equal("CastleScene", Scene);
        Run("press Menu", "press Fireplace");
        Assert.Equal("FireplaceScene", Scene);
        Run("press Menu", "press Imposter");
        Assert.Equal("ImposterScene", Scene);
        Run("press Menu");

        // The five room scores add up to 1+2+3+4+5 = 15 for the total line; visiting the castle
        // and coming back shows the menu again after the change.
        ScoreManager.AddCastleScore(1);
        ScoreManager.AddFireplaceScore(2);
        ScoreManager.AddImposterScore(3);
        ScoreManager.SavePipeScore(4);
        ScoreManager.AddSecretClickerScore(5);
        Run("press Castle", "press Menu");
        Assert.Equal("MenuScene", Scene);
        // Each line is trimmed, so only padding at its ends is ignored; the double space inside
        // the third score line is part of the expected text.
        Assert.Equal(new[] { "Общие очки: 15", "снежный замок: 1", "чистка камина: 2", "притворщик:  3", "догонялки: 4", "Финал: 5" },
            System.Array.ConvertAll(Text("TotalScore").Split('\n'), line => line.Trim()));
    }

    [Fact]
    public void ShopSellsEachItemOnceForItsPriceAndOnlyWhenAffordable()
    {
        Run("press Shop");
        Assert.True(Find("ShopPanel").activeSelf);
        Assert.Equal("щит\n100 очков", Text("ShieldPrice"));
        // With no points the dog button is disabled, and pressing it still leaves the flag false.
        Assert.False(Button("BuyDog").interactable);
        Run("press BuyDog");
        Assert.False(ShopManager.hasDog);

        // 860 points buy the four items and leave 10, so their prices come to 850 together, of
        // which only the shield's 100 is shown; with 10 left the final clicker stays disabled.
        ScoreManager.AddCastleScore(860);
        Run("press CloseShop");
        Assert.False(Find("ShopPanel").activeSelf);
        Run("press Shop", "press BuyShield", "press BuyAutoClicker", "press BuyLaserGun", "press BuyDog");
        Assert.Equal(10, ScoreManager.totalScore);
        Assert.StartsWith("Общие очки: 10 ", Text("TotalScore"));
        Assert.True(ShopManager.hasShield && ShopManager.hasAutoClicker && ShopManager.hasLaserGun && ShopManager.hasDog);
        Assert.Equal("Куплено", Label("BuyShield").text);
        Assert.Equal("Куплено", Label("BuyDog").text);
        Assert.False(Button("BuyShield").interactable);
        Assert.False(Button("BuySecretClicker").interactable);

        // Points won after the purchases add to what is left; the prices stay paid.
        Run("press Castle");
        // Five castle clicks add 10, so 10 + 10 = 20; they need no wait between them because the
        // auto-clicker was just bought.
        Repeat(5, "click Castle");
        Run("press Menu");
        Assert.StartsWith("Общие очки: 20 ", Text("TotalScore"));
    }

    [Fact]
    public void FinalLevelOpensOnlyOnceTheFinalClickerIsBought()
    {
        // Before the purchase the button shows its 10000 price, and pressing it stays in
        // MenuScene.
        Assert.Equal("Купить\n10000 очков", Label("SecretLevel").text);
        Run("press SecretLevel");
        Assert.Equal("MenuScene", Scene);

        ScoreManager.AddImposterScore(10000);
        // The purchase spends exactly the 10000 added and leaves 0, and the button's label and
        // green colour change without leaving the menu.
        Run("press Shop", "press BuySecretClicker");
        Assert.Equal(0, ScoreManager.totalScore);
        Assert.Equal("финал\nкликер", Label("SecretLevel").text);
        Assert.Equal(Color.green, Label("SecretLevel").color);
        Run("press SecretLevel");
        Assert.Equal("SecretClickerScene", Scene);
    }

    [Fact]
    public void ResetZeroesEveryScoreAndClearsEveryPurchase()
    {
        ScoreManager.AddCastleScore(1000);
        Run("press Shop", "press BuyShield", "press BuyDog", "press BuyLaserGun");
        ScoreManager.AddSecretClickerScore(7);

        // Summing the three fields to 0 means that any one left nonzero fails the check.
        Run("press Reset");
        Assert.Equal(0, ScoreManager.totalScore + ScoreManager.castleScore + ScoreManager.secretClickerScore);
        Assert.False(ShopManager.hasShield || ShopManager.hasDog || ShopManager.hasLaserGun);
        Assert.StartsWith("Общие очки: 0 ", Text("TotalScore"));
    }
}
