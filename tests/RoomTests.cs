/*
 * Plays the four rooms with clicks and waits, then checks the squares' colours, the texts, the
 * Continue button and the score each room saves on leaving to the menu. The five square names
 * serve the castle, fireplace and imposter checks, and purchases such as the auto-clicker and the
 * final clicker are set directly on ShopManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The castle, the fireplace, the imposter and the final clicker, with the level,
/// auto-clicker and completion rules.
/// </summary>
public class RoomTests : GameTest
{
    static readonly string[] squares = { "Square1", "Square2", "Square3", "Square4", "Square5" };

    [Fact]
    public void CastleFallsAfterOneClickPerSquareAndMenuKeepsWhatContinueLeft()
    {
        // Two clicks with no wait fill only one square and the timer shows a one-second cooldown,
        // so each later click comes after a one-second wait.
        Run("press Castle", "click Castle", "click Castle");
        Assert.Equal(1, Red(squares));
        Assert.Equal("Следующий клик через: 1", Text("Timer"));
        Run("wait 1");
        Repeat(4, "click Castle", "wait 1");
        // Five filled squares bring the castle down for 10 points at level 1.
        Assert.False(Find("Castle").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Очки: 10 (Уровень: 1)", Text("Score"));

        // Continue takes 5 of the 10 points, clears the squares and is disabled until the next
        // round; the menu then saves the 5 left.
        Run("press Continue");
        Assert.StartsWith("Очки: 5 ", Text("Score"));
        Assert.Equal(0, Red(squares));
        Assert.False(Button("Continue").interactable);
        Run("press Menu");
        Assert.Equal(5, ScoreManager.castleScore);
    }

    [Fact]
    public void CastleContinueCostRisesByLevel()
    {
        ShopManager.hasAutoClicker = true;
        Run("press Castle");
        // With the auto-clicker no waits are needed; two rounds, each ended by Continue, leave 15
        // points, and the button now asks 15, where the first Continue in the test above took 5.
        Repeat(2, "click Castle", "click Castle", "click Castle", "click Castle", "click Castle", "press Continue");
        Assert.StartsWith("Очки: 15 ", Text("Score"));
        Assert.Equal("Продолжение за \nОчки: 15", Label("Continue").text);
    }

    [Fact]
    public void FireplaceInnerFadesOverARoundAndHidesWhenCleaned()
    {
        Run("press Fireplace");
        Assert.Equal("Авто-клик: неактивен", Text("AutoClicker"));
        // At level 1, five clicks on the outer part, one per second, finish the round for 10
        // points and hide the inner part.
        Repeat(5, "click Outer", "wait 1");
        Assert.False(Find("Inner").activeSelf);
        Assert.Equal("Очки: 10 (Уровень: 1)", Text("Progress"));

        Run("press Continue");
        // At level 2, nine clicks give 4 of 5 progress and leave the inner alpha at 0.1, compared
        // to three decimal places; the tenth click hides it, and the menu saves 25.
        Repeat(9, "click Inner", "wait 1");
        Assert.Equal("Прогресс: 4/5 (Уровень: 2)", Text("Progress"));
        Assert.Equal(0.1f, Colour("Inner").a, 3);
        Repeat(1, "click Inner", "wait 1");
        Assert.False(Find("Inner").activeSelf);
        Run("press Menu");
        Assert.Equal(25, ScoreManager.fireplaceScore);
    }

    [Fact]
    public void AutoClickerFillsASquareEachClickWithNoWait()
    {
        ShopManager.hasAutoClicker = true;
        Run("press Fireplace");
        Assert.Equal("Авто-клик: активен", Text("AutoClicker"));
        // Five clicks with no wait fill all five squares and enable Continue.
        Repeat(5, "click Outer");
        Assert.Equal(5, Red(squares));
        Assert.True(Button("Continue").interactable);
    }

    [Fact]
    public void ImposterScoresOnlyForTheOddSquare()
    {
        Run("press Imposter");
        string[] four = squares.Take(4).ToArray();
        for (int round = 0; round < 3; round++)
        {
            // The imposter is the one of the four squares whose colour no other shares, found
            // again each round; clicking a plain square leaves the shared colour as it was, and
            // three imposter clicks give 30 points, 10 each.
            string imposter = four.Single(n => four.Count(m => Colour(m) == Colour(n)) == 1);
            Color shared = Colour(four.First(n => n != imposter));
            Run("click " + four.First(n => n != imposter));
            Assert.Equal(shared, Colour(four.First(n => n != imposter)));
            Run("click " + imposter);
        }
        Assert.Equal("Очки: 30", Text("Score"));
        Run("press Menu");
        Assert.Equal(30, ScoreManager.imposterScore);
    }

    static void OpenFinal()
    {
        // Sets the purchase directly, then goes to the castle and back, so the final level button
        // is pressed from a menu opened after the flag was set.
        ShopManager.hasSecretClicker = true;
        Run("press Castle", "press Menu", "press SecretLevel");
    }

    [Fact]
    public void FinalClickerStageNeedsClicksAndPointsThenContinues()
    {
        OpenFinal();
        // One click scores 1 and spawns a heart that is gone a second later.
        Run("click Object");
        Assert.Equal("Всего очков: 1", Text("Score"));
        Assert.NotNull(Find("Heart(Clone)"));
        Run("wait 1");
        Assert.Null(Find("Heart(Clone)"));

        // Adding clicks alone leaves Continue disabled; once points are added too, Continue moves
        // to stage 2 of 10 with 151 points, which the menu saves.
        Run("press AddClicks");
        Assert.False(Button("Continue").interactable);
        Run("press AddPoints", "press Continue");
        Assert.Equal("Уровень: 2/10", Text("Stage"));
        Assert.Equal("Всего очков: 151", Text("Score"));
        Run("press Menu");
        Assert.Equal(151, ScoreManager.secretClickerScore);
    }

    [Fact]
    public void FinalClickerCompletesOnceAndSavesItsScoreOnce()
    {
        OpenFinal();
        // Nine completed stages and one more open the completion panel with 2750 points, stored as
        // both the final clicker score and the total; further presses and leaving to the menu
        // don't add it a second time.
        Repeat(9, "press CompleteStage", "press Continue");
        Run("press CompleteStage");
        Assert.True(Find("CompletionPanel").activeSelf);
        Assert.StartsWith("ИГРА ПРОЙДЕНА!", Text("Completion"));
        Assert.Equal(2750, ScoreManager.secretClickerScore);
        Assert.Equal(2750, ScoreManager.totalScore);

        Run("press AddClicks", "press Menu");
        Assert.Equal(2750, ScoreManager.secretClickerScore);
    }
}
