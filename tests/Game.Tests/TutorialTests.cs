/*
 * Plays the tutorial by clicking the fixed screen points where its islands and floating power-up
 * appear, checking each step's text as it advances. One test walks every step to the closing text.
 * The other lets the enemy take all islands to reach the lose text.
 */
using Xunit;

public class TutorialTests : PlayerSession
{
    /// <summary>
    /// Screen points in the "X Y" form the click command takes.
    /// </summary>
    private const string Mine = "462 359", Neutral = "587 359", Enemy = "437 509", PlusForty = "587 509", DoubleGen = "637 459", Floating = "387 459";

    /// <summary>
    /// Box-selects everything and sends to the island twice, then waits 10 seconds for the planes
    /// to arrive.
    /// </summary>
    private static string[] SendAllTwiceAt(string island) =>
        new[] { "drag 1 1 1020 760", "click " + island, "drag 1 1 1020 760", "click " + island, "wait 10" };

    [Fact]
    public void Tutorial_RunsItsStepsToTheClosingTextAndStartsAgainAtStepZero()
    {
        Run("wait 2.5", "press Tutorial");
        Assert.Contains("This is your island.", Screen());
        Run("click " + Mine);
        Assert.Contains("This is a neutral island.", Screen());
        Run("click " + Neutral, "wait 12");
        Assert.Contains("This is an enemy island.", Screen());
        Run(SendAllTwiceAt(Enemy));
        Assert.Contains("This island has 40 bonus armies", Screen());
        Run("wait 20");
        Run(SendAllTwiceAt(PlusForty));
        // After the Plus40 island is taken, its army text reads 77 in Player1's colour.
        Assert.Contains("ArmyText at (587, 509): text \"77\" #0DF20D", Screen());
        Assert.Contains("This island will give double army generation", Screen());
        Run("wait 10");
        Run(SendAllTwiceAt(DoubleGen));
        Assert.Contains("This powerup requires 20 planes to attack.", Screen());
        Assert.Contains("Text at (387, 459): text \"+20\"", Screen());
        // Selecting all and clicking the floating power-up collects it, which leads to the closing
        // text.
        Assert.Contains("Sound: PowerUp", Run("drag 1 1 1020 760", "click " + Floating, "wait 20"));

        Assert.Contains("Congratulations! You have completed the tutorial!", Screen());
        // After Return, opening the tutorial again starts at its first text with no Return button.
        Assert.Contains("Scene: 01a Start Menu", Run("press Return"));
        Run("press Tutorial");
        Assert.Contains("This is your island.", Screen());
        Assert.DoesNotContain("Return at", Screen());
    }

    [Fact]
    public void Tutorial_ShowsTheLoseTextOnceTheEnemyHoldsEveryIsland()
    {
        Run("wait 2.5", "press Play", "set Players 1", "press Start", "key escape", "press Quit", "press Tutorial");
        Run("click " + Mine, "click " + Neutral, "wait 8", "key escape", "press Restart");
        // Four rounds of clicks from the player's island to the enemy's are followed by 30 seconds
        // in which the enemy must take every island.
        for (int wave = 0; wave < 4; wave++) Run("click " + Mine, "click " + Enemy);
        Run("wait 30");

        Assert.Contains("If the enemy takes all your islands you will lose.", Screen());
        Assert.Contains("Scene: 01a Start Menu", Run("press Return"));
    }
}
