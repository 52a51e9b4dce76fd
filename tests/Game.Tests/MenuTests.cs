/*
 * Drives the menus as the player does, through typed commands from the splash scene. It checks
 * scene changes, the controls Screen lists, and what PlayerPrefsManager holds afterwards. Option
 * changes reach the mixer as soon as a control is set, but Back stores nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : PlayerSession
{
    [Fact]
    public void Splash_ShowsLoadProgressThenLoadsTheStartMenu()
    {
        // At start the progress slider is 0. After 1.9 seconds, each of twelve 0.02 steps captures
        // output and screen, so 0.3, 0.6 and the scene load are caught in whichever step they
        // occur.
        Assert.Contains("Progress at (512, 200): slider 0 (0 to 1)", Screen());
        Run("wait 1.9");
        string progress = string.Concat(Enumerable.Range(0, 12).Select(_ => Run("wait 0.02") + Screen()));

        Assert.Contains("slider 0.3", progress);
        Assert.Contains("slider 0.6", progress);
        Assert.Contains("Scene: 01a Start Menu", progress);
    }

    [Fact]
    public void StartMenu_ButtonsOpenSetupOptionsAndTutorialAndQuit()
    {
        Run("wait 2.5");

        Assert.Contains("Scene: 01b Setup", Run("press Play"));
        Assert.Contains("Scene: 01c Options", Run("press Back", "press Options"));
        Assert.Contains("Scene: 01d Tutorial", Run("press Back", "press Tutorial"));
        // Escape then Quit on the start menu leaves 01a Start Menu active. A further "press Quit"
        // gives false from Commands.Run, and Application.quitRequested is set.
        Run("key escape", "press Quit");
        Assert.Equal("01a Start Menu", SceneManager.GetActiveScene().name);
        Assert.False(Commands.Run("press Quit"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Options_ChangeTheMixerAtOnceAndSaveKeepsAllEight()
    {
        Run("wait 2.5", "press Options");

        Assert.Contains("Mixer: MusicVolume = -20", Run("set MusicVolume -20"));
        // Muting SFX drives the mixer to -80 and disables its slider, while the stored SFX volume
        // stays 0, as the saved tuple shows.
        Assert.Contains("Mixer: SFXVolume = -80", Run("set SFXMute on"));
        Assert.Contains("SFXVolume at (400, 600): slider 0 (-80 to 20), disabled", Screen());
        Run("set Graphics 2", "set Intercepts on", "set Mode 1", "set Difficulty 3");
        // Graphics reaches QualitySettings at once, before Save.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Contains("Scene: 01a Start Menu", Run("press Save"));

        Assert.Equal((-20f, false, 0f, true), (PlayerPrefsManager.GetMusicVolume(), PlayerPrefsManager.GetMusicMute(), PlayerPrefsManager.GetSFXVolume(), PlayerPrefsManager.GetSFXMute()));
        Assert.Equal((2, true, 1, 3), (PlayerPrefsManager.GetGraphics(), PlayerPrefsManager.GetIntercepts(), PlayerPrefsManager.GetMode(), PlayerPrefsManager.GetDifficulty()));
        Run("press Options");
        Assert.Contains("MusicVolume at (400, 700): slider -20 (-80 to 20)", Screen());
        // Reopening shows the saved values, with Graphics index 2 shown as High.
        Assert.Contains("Graphics at (512, 500): dropdown 2: High", Screen());
    }

    [Fact]
    public void Options_MuteRestoresTheSavedVolumeAndBackStoresNothing()
    {
        PlayerPrefsManager.SetMusicVolume(-30f);
        Run("wait 2.5", "press Options", "set MusicVolume 10");

        // Muting sets -80 and disables the slider, so setting it is refused. Unmuting restores the
        // saved -30, not the unsaved 10. Back leaves Graphics at 0 and the volume as stored.
        Assert.Contains("Mixer: MusicVolume = -80", Run("set MusicMute on"));
        Assert.Contains("MusicVolume is disabled", Run("set MusicVolume 0"));
        Assert.Contains("Mixer: MusicVolume = -30", Run("set MusicMute off"));
        Assert.Contains("Scene: 01a Start Menu", Run("set Graphics 3", "press Back"));
        Assert.Equal((-30f, false, 0), (PlayerPrefsManager.GetMusicVolume(), PlayerPrefsManager.GetMusicMute(), PlayerPrefsManager.GetGraphics()));
    }

    [Fact]
    public void Setup_TeamsLocksFourPlayersAndASwatchCyclesPastUsedColours()
    {
        Color first = ColorRef.Player1Color;
        try
        {
            Run("wait 2.5", "press Play", "set Mode 1");
            string teams = Screen();
            // Mode 1 fixes Players at index 2, showing 4 and disabled, and lays out four team
            // planes in two columns in the four player colours.
            Assert.Contains("Players at (512, 550): dropdown 2: 4, disabled", teams);
            Assert.Contains("TeamPlane(Clone) at (256, 384): image #0DF20D", teams);
            Assert.Contains("TeamPlane(Clone) at (256, 494): image #F20D0D", teams);
            Assert.Contains("TeamPlane(Clone) at (768, 384): image #F2F20D", teams);
            Assert.Contains("TeamPlane(Clone) at (768, 494): image #0D0D0D", teams);

            // Pressing the first plane cycles its colour. ColorRef is static, so the finally block
            // puts Player1's colour back even if an assertion fails.
            Run("press TeamPlane(Clone) 1");
            Assert.Contains("TeamPlane(Clone) at (256, 384): image #0DF2F2", Screen());

            // In mode 2 with Players index 1, one plane stands in the left column and two in the
            // right.
            Run("set Mode 2", "set Players 1");
            string oneVsAll = Screen();
            Assert.Single(oneVsAll.Split('\n'), l => l.Contains("TeamPlane(Clone) at (256"));
            Assert.Equal(2, oneVsAll.Split('\n').Count(l => l.Contains("TeamPlane(Clone) at (768")));
        }
        finally
        {
            ColorRef.Player1Color = first;
        }
    }

    [Fact]
    public void Setup_StartStoresTheMatchSettingsWhichShowOnTheNextVisit()
    {
        Run("wait 2.5", "press Play", "set Intercepts on", "set Mode 2", "set Difficulty 1", "set Players 1");

        Assert.Contains("Scene: 02 Game", Run("press Start"));
        // Players index 1 is stored as 3, and the same index and the One vs all mode show on the
        // next visit.
        Assert.Equal((true, 2, 1, 3), (PlayerPrefsManager.GetIntercepts(), PlayerPrefsManager.GetMode(), PlayerPrefsManager.GetDifficulty(), PlayerPrefsManager.GetNumPlayers()));
        Run("key escape", "press Quit", "press Play");
        Assert.Contains("Mode at (512, 650): dropdown 2: One vs all", Screen());
        Assert.Contains("Players at (512, 550): dropdown 1: 3", Screen());
        Assert.Contains("Scene: 01a Start Menu", Run("press Back"));
    }

    [Fact]
    public void EndScreens_PlayAgainOpensSetupAndMenuOpensTheStartMenu()
    {
        // Each end scene is loaded directly and given 0.1 seconds before its button is pressed.
        SceneManager.LoadScene("03a Win Screen");
        Assert.Contains("Scene: 01b Setup", Run("wait 0.1", "press Play Again"));
        SceneManager.LoadScene("03b Lose Screen");
        Assert.Contains("Scene: 01a Start Menu", Run("wait 0.1", "press Menu"));
    }

    [Fact]
    public void Music_OneMusicPlayerPlaysOnAcrossScenesWithTheSavedVolumes()
    {
        PlayerPrefsManager.SetMusicVolume(-25f);
        PlayerPrefsManager.SetSFXMute(true);
        // Across splash, menus and the match start, the music starts exactly once, with the saved
        // -25 music volume and SFX muted at -80.
        string run = Run("wait 0.1") + Run("wait 2.5", "press Options", "press Back", "press Play", "press Start");

        Assert.Contains("Mixer: MusicVolume = -25", run);
        Assert.Contains("Mixer: SFXVolume = -80", run);
        Assert.Single(run.Split('\n'), l => l.StartsWith("Sound: Music"));
        SceneManager.LoadScene(0);
        Run("wait 0.1");
        // Reloading scene 0 must still leave a single MusicPlayer, still playing.
        Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
        Assert.True(MusicPlayer.instance.MusicSource.isPlaying);
    }
}
