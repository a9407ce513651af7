/*
 * Plays the pipe run through commands that click, pass gaps, hit obstacles, wait seconds and press
 * buttons, then checks the player's velocity, the panels, the timer text, Time.timeScale and the
 * saved pipe score. Purchases are set directly on ShopManager before the scene opens.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The pipe run, with its shield, laser gun, timer, pause and upgrade rules.
/// </summary>
public class PipeTests : GameTest
{
    [Fact]
    public void ClickFliesGapScoresAndAHitEndsTheRunThatMenuSaves()
    {
        Run("press Pipes", "click Player");
        Assert.Equal(new Vector2(0f, 2.5f), Find("Player").GetComponent<Rigidbody2D>().velocity);
        // Two gaps score 2; hitting the ground opens the death panel with time stopped, and going
        // to the menu still saves those 2 points.
        Run("pass Gap", "pass Gap", "hit Ground");
        Assert.True(Find("DeathPanel").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("press Menu");
        Assert.Equal("MenuScene", Scene);
        Assert.Equal(2, ScoreManager.pipeScore);
    }

    [Fact]
    public void ShieldTakesExactlyOneHit()
    {
        ShopManager.hasShield = true;
        // The first pipe hit only deactivates the shield clone; the second, with no shield left,
        // ends the run.
        Run("press Pipes", "hit Pipe");
        Assert.False(Find("DeathPanel").activeSelf);
        Assert.False(Find("Shield(Clone)").activeSelf);
        Run("hit Pipe");
        Assert.True(Find("DeathPanel").activeSelf);
    }

    [Fact]
    public void PipeScoreIsSavedOnlyWhenPositiveAndNotFromADeath()
    {
        ScoreManager.SavePipeScore(7);
        // Leaving a run that scored nothing keeps the stored 7, and a call with true as its second
        // argument also leaves it at 7.
        Run("press Pipes", "press Pause", "press SaveAndExit");
        Assert.Equal(7, ScoreManager.pipeScore);
        ScoreManager.SavePipeScore(9, true);
        Assert.Equal(7, ScoreManager.pipeScore);
    }

    [Fact]
    public void TimeRunningOutFreezesPlayAndPutsTheLaserGunAway()
    {
        ShopManager.hasLaserGun = true;
        Run("press Pipes");
        GameObject laserGun = Find("LaserGun(Clone)");
        Assert.True(laserGun.activeSelf);
        Assert.Equal(Find("Player").transform, laserGun.transform.parent);

        // After 31 seconds the timer reads 0, the pause panel opens with time stopped, and the
        // laser gun that was parented to the player is deactivated.
        Run("wait 31");
        Assert.Equal("Время: 0", Text("Timer"));
        Assert.True(Find("PausePanel").activeSelf);
        Assert.Equal("Пауза!", Text("PauseMessage"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(laserGun.activeSelf);
    }

    [Fact]
    public void PauseFreezesTheTimerAndResumingKeepsItsPace()
    {
        // 2.5 seconds into the run the timer shows 28; the five paused seconds change nothing, and
        // two more after resuming bring it to 26.
        Run("press Pipes", "wait 2.5", "press Pause", "wait 5");
        Assert.Equal("Время: 28", Text("Timer"));
        Run("press Resume", "wait 2");
        Assert.Equal("Время: 26", Text("Timer"));
    }

    [Fact]
    public void UpgradeCostsRunPointsAndAddsTimeAndPointsPerPipe()
    {
        Run("press Pipes");
        Repeat(10, "pass Gap");
        // Ten gaps give 10 run points and two upgrades spend all of them, taking the level to 2
        // and the timer to 60; the next gap then earns 2 points, which SaveAndExit stores.
        Run("press Pause", "press Upgrade", "press Upgrade");
        Assert.Equal("Очки: 0", Text("Score"));
        Assert.Equal("Уровень: 2", Text("UpgradeLevel"));
        Assert.Equal("Время: 60", Text("Timer"));
        Run("press Resume", "pass Gap");
        Assert.Equal("Очки: 2", Text("Score"));
        Run("press Pause", "press SaveAndExit");
        Assert.Equal(2, ScoreManager.pipeScore);
    }
}
