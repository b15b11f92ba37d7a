/*
 * Drives the game through Program.play and checks what a player would see: timer and score text,
 * whether the instructions show, the player's position and the coins in the scene. xUnit builds a
 * new GameTests for each test, so the constructor rebuilds the static scene and resets the static
 * score before every test. Each play call runs 0.02-second frames, so the expected numbers follow
 * from frame counts and the walking speed of 5 set in buildScene.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so the tests that share the static scene and score run one at a time.
public class GameTests
{
    readonly mainMethod game;

    public GameTests()
    {
        moveCoin.scoreValue = 0;
        game = Program.buildScene();
        game.frequency = 1;
    }

    GameObject[] coins => GameObject.FindGameObjectsWithTag("Coin");
    bool instructionsShow => Engine.scene.Find(o => o.name == "Instructions").activeSelf;

    [Fact]
    public void clickStartsRoundAndClickWhileRunningDoesNothing()
    {
        Program.play("wait", 1);
        Assert.Empty(coins);
        Assert.True(instructionsShow);
        Program.play("click", 0);
        Assert.False(instructionsShow);
        Assert.Single(coins);
        Program.play("wait", 2);
        Program.play("click", 0);
        Program.play("wait", Program.step);
        // About 2.04 seconds have passed since the first click, leaving 27.96, shown rounded up as
        // 28; had the second click restarted the round, the timer would read 30.
        Assert.Equal("Timer: 28", Program.text("Timer"));
    }

    [Fact]
    public void timerShowsSecondsLeftRoundedUp()
    {
        Program.play("click", 0);
        Program.play("wait", 0.5f);
        // 25 frames leave about 29.5 seconds, shown as 30; 30 more frames leave about 28.9, shown
        // as 29.
        Assert.Equal("Timer: 30", Program.text("Timer"));
        Program.play("wait", 0.6f);
        Assert.Equal("Timer: 29", Program.text("Timer"));
    }

    [Fact]
    public void arrowsMovePlayerUpToTheLimits()
    {
        Program.play("click", 0);
        Program.play("right", 0.5f);
        // 25 frames of 0.02 s at walking speed 5 move the player 2.5 units.
        Assert.Equal(2.5f, game.player.transform.position.x, 3);
        // The screen's edge is at x = 5 * 16 / 9; the limits are 0.5 inside it on the right, 4 on the left.
        Program.play("right", 2);
        Assert.InRange(game.player.transform.position.x, 8.389f, 8.489f);
        Program.play("left", 3);
        Assert.InRange(game.player.transform.position.x, -4.989f, -4.889f);
    }

    [Fact]
    public void coinsAppearAtTheTopUpToMaxCoin()
    {
        Program.play("click", 0);
        Vector3 first = coins[0].transform.position;
        Assert.InRange(first.x, -8.889f, 8.889f);
        // The camera sits at y 0 and the screen is 10 units high, so its top edge is y 5; the x
        // range is the screen's half-width of 8.889.
        Assert.Equal(5f, first.y, 3);
        Program.play("wait", 1);
        Assert.Equal(game.maxCoin, coins.Length);
    }

    [Fact]
    public void coinFallsAndVanishesAtTheFloorFreeingItsPlace()
    {
        game.maxCoin = 1;
        Program.play("click", 0);
        GameObject coin = coins[0];
        // Moves the coin to x -8, away from the player at x 0, so it falls without being caught.
        coin.transform.position = new Vector2(-8, 5);
        Program.play("wait", 0.5f);
        Assert.InRange(coin.transform.position.y, 2.5f, 3.5f);
        Program.play("wait", 2.5f);
        Assert.DoesNotContain(coin, Engine.scene);
        // With maxCoin 1, the single coin here is the one that replaced the destroyed coin.
        Assert.Single(coins);
    }

    [Fact]
    public void playerCatchesCoinButOtherTouchesDoNothing()
    {
        StringWriter output = new StringWriter();
        // Captures console output, where AudioSource prints the sound it plays.
        Console.SetOut(output);
        game.maxCoin = 1;
        Program.play("click", 0);
        foreach (string tag in new[] { "Player", "Untagged" })
        {
            game.player.tag = tag;
            GameObject coin = coins[0];
            // At y -2.4 the coin is 1.1 units above the player at -3.5, not yet touching, since
            // the squares overlap only under 1 unit apart; it falls into contact within the 5
            // frames that follow.
            coin.transform.position = new Vector2(0, -2.4f);
            Program.play("wait", 0.1f);
            Assert.Equal(tag == "Untagged", Engine.scene.Contains(coin));
        }
        Assert.Equal("Score: 1", Program.text("Score"));
        Assert.Contains("(sound: coin_gained)", output.ToString());
    }

    [Fact]
    public void gameOverClearsCoinsAndScoreThenClickRestarts()
    {
        Program.play("click", 0);
        // A nonzero score shows that game over resets it.
        moveCoin.scoreValue = 2;
        Program.play("wait", 31);
        Assert.Equal("Timer: 0", Program.text("Timer"));
        Assert.Empty(coins);
        Assert.Equal("Score: 0", Program.text("Score"));
        Assert.Equal("Game Over! Please Click To Restart", Program.text("Instructions"));
        Assert.True(instructionsShow);
        // With the coin count cleared, a new coin comes in each of the six frames.
        Program.play("click", 0);
        // The click frame plus 5 frames of waiting make the six frames counted below.
        Program.play("wait", 0.1f);
        Assert.Equal("Timer: 30", Program.text("Timer"));
        Assert.Equal("Score: 0", Program.text("Score"));
        Assert.Equal(6, coins.Length);
    }
}
