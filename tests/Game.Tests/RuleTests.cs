/*
 * Checks rules that need no scene: PlayerPrefsManager defaults and range checks, which owners
 * count as friendly in each mode, colour cycling, and how a phantom island settles a landing. Each
 * test runs on a freshly reset engine with its own prefs file.
 */
using UnityEngine;
using Xunit;

public class RuleTests : FreshStart
{
    [Fact]
    public void PlayerPrefsManager_ReadsZeroAndFalseForSettingsNeverSaved()
    {
        Assert.Equal(0f, PlayerPrefsManager.GetMusicVolume());
        Assert.False(PlayerPrefsManager.GetSFXMute());
        Assert.False(PlayerPrefsManager.GetIntercepts());
        Assert.Equal(0, PlayerPrefsManager.GetNumPlayers());
    }

    [Fact]
    public void PlayerPrefsManager_KeepsTheStoredValueWhenANewOneIsOutOfRange()
    {
        // Each pair stores an accepted value and then a rejected one that must leave it unchanged.
        // Volumes accept -80 and 20 but reject 20.5 and -81. Difficulty takes 3 but not 4, players
        // take 2 but not 1, graphics rejects -1, and mode takes 2 but not 3.
        PlayerPrefsManager.SetMusicVolume(-80f);
        PlayerPrefsManager.SetMusicVolume(20.5f);
        PlayerPrefsManager.SetSFXVolume(20f);
        PlayerPrefsManager.SetSFXVolume(-81f);
        PlayerPrefsManager.SetDifficulty(3);
        PlayerPrefsManager.SetDifficulty(4);
        PlayerPrefsManager.SetNumPlayers(2);
        PlayerPrefsManager.SetNumPlayers(1);
        PlayerPrefsManager.SetGraphics(3);
        PlayerPrefsManager.SetGraphics(-1);
        PlayerPrefsManager.SetMode(2);
        PlayerPrefsManager.SetMode(3);

        Assert.Equal(-80f, PlayerPrefsManager.GetMusicVolume());
        Assert.Equal(20f, PlayerPrefsManager.GetSFXVolume());
        Assert.Equal(3, PlayerPrefsManager.GetDifficulty());
        Assert.Equal(2, PlayerPrefsManager.GetNumPlayers());
        Assert.Equal(3, PlayerPrefsManager.GetGraphics());
        Assert.Equal(2, PlayerPrefsManager.GetMode());
    }

    /// <summary>
    /// In mode 0 only identical players are friendly, and two None owners are not. Mode 1 pairs
    /// Player1 with Player2 and Player3 with Player4. In mode 2, Player1 is friendly only with
    /// itself among these rows, while Player2 with Player4 is friendly.
    /// </summary>
    [Theory]
    [InlineData(0, OwnerData.Owner.Player2, OwnerData.Owner.Player2, true)]
    [InlineData(0, OwnerData.Owner.Player1, OwnerData.Owner.Player2, false)]
    [InlineData(0, OwnerData.Owner.None, OwnerData.Owner.None, false)]
    [InlineData(1, OwnerData.Owner.Player1, OwnerData.Owner.Player2, true)]
    [InlineData(1, OwnerData.Owner.Player2, OwnerData.Owner.Player3, false)]
    [InlineData(1, OwnerData.Owner.Player4, OwnerData.Owner.Player3, true)]
    [InlineData(1, OwnerData.Owner.Player3, OwnerData.Owner.Player1, false)]
    [InlineData(2, OwnerData.Owner.Player1, OwnerData.Owner.Player1, true)]
    [InlineData(2, OwnerData.Owner.Player1, OwnerData.Owner.Player3, false)]
    [InlineData(2, OwnerData.Owner.Player2, OwnerData.Owner.Player4, true)]
    [InlineData(2, OwnerData.Owner.Player3, OwnerData.Owner.Player1, false)]
    public void OwnerData_IsFriendly_FollowsTheMode(int mode, OwnerData.Owner one, OwnerData.Owner other, bool friendly)
    {
        PlayerPrefsManager.SetMode(mode);
        // Two bare planes carry the owners, and IsFriendly reads the mode stored just before.
        PlaneController first = new GameObject().AddComponent<PlaneController>();
        PlaneController second = new GameObject().AddComponent<PlaneController>();
        first.SetOwner(one);
        second.SetOwner(other);

        Assert.Equal(friendly, first.IsFriendly(second));
    }

    [Fact]
    public void ColorRef_CycleColor_WrapsToTheFirstOptionAndPassesOverColoursInUse()
    {
        Color black = ColorRef.Player4Color;
        try
        {
            // Cycling Player4's colour must wrap round and land on option index 3. The finally
            // block restores the static colour.
            ColorRef.CycleColor(OwnerData.Owner.Player4);

            Assert.Equal(ColorRef.ColorOptions[3], ColorRef.Player4Color);
        }
        finally
        {
            ColorRef.Player4Color = black;
        }
    }

    [Theory]
    [InlineData(OwnerData.Owner.Player2, 10, OwnerData.Owner.Player2, 30)]
    [InlineData(OwnerData.Owner.Player1, 5, OwnerData.Owner.Player2, 15)]
    [InlineData(OwnerData.Owner.Player1, 20, OwnerData.Owner.None, 0)]
    [InlineData(OwnerData.Owner.Player1, 25, OwnerData.Owner.Player1, 5)]
    public void PhantomIsland_ReceiveAttack_ReinforcesReducesNeutralisesOrCaptures(OwnerData.Owner attacker, int armies, OwnerData.Owner owner, int left)
    {
        var island = new PhantomIslandController();
        island.SetOwner(OwnerData.Owner.Player2);
        island.SetArmies(20);
        var plane = new PhantomPlaneController();
        plane.SetOwner(attacker);
        plane.SetArmies(armies);

        // The island starts as Player2's with 20. A Player2 plane of 10 raises it to 30, and a
        // Player1 plane of 5 cuts it to 15. A Player1 plane of 20 leaves 0 and no owner, and one
        // of 25 captures it with 5.
        island.ReceiveAttack(plane);

        Assert.Equal(owner, island.owner);
        Assert.Equal(left, island.Armies);
    }
}
