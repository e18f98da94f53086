/*
 * Checks that the first round from the main menu is the tutorial. The menu starts alone, play
 * stops time under a speech bubble, and a tap resumes a round where the player passes 100 degrees
 * and every obstacle lies beyond Radius.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstRoundFromTheMainMenuIsTheTutorial()
    {
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("PauseMenu") || Shown("SettingsMenu") || Shown("GameOverMenu") || Shown("OptInMenu") || Shown("SpeechBubble"));

        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 120");
        Assert.True(Shown("SpeechBubble"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Shown("MainMenu"));

        Run("tap", "frames 300");
        Assert.False(Shown("SpeechBubble"));
        Assert.True(Shown("PauseButton"));
        Assert.True(Player.playerAngle > 100);
        Assert.NotEmpty(Active<Obstacle>());
        Assert.All(Active<Obstacle>(), o => Assert.True(o.transform.position.magnitude > Radius));
    }
}
