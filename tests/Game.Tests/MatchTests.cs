/*
 * Plays whole matches through the setup screen and the typed-command player. Each test calls
 * StartMatch, which stores mode, difficulty, player count and intercepts in PlayerPrefs and then
 * presses Play and Start. The tests then reach the islands through the GameManager found in the
 * scene. Some tests act like the player by tapping the screen points the camera gives. Others call
 * island methods such as SetArmies, SendAttack or ReceiveAttack directly to build an exact
 * position. Time moves only through "wait" commands, so loops that wait in small steps and collect
 * the printed output catch sounds and scene changes whenever they happen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Owner = OwnerData.Owner;

public class MatchTests : MatchSession
{
    /// <summary>
    /// With three players, difficulty 2 must give 9 to 11 islands with no collider circles
    /// overlapping. The first five must be owned in order by the three players and then two
    /// neutrals. There must be one AI for each of the two opponents and a time scale of 2.
    /// </summary>
    [Fact]
    public void MatchStart_SpawnsIslandsApartWithFirstOwnersOneAIPerOpponentAndTheTimeScale()
    {
        StartMatch(mode: 0, difficulty: 2, players: 3);

        IslandController[] all = Game.GetAllIslands();
        Assert.InRange(all.Length, 9, 11);
        // Each pair is checked in both orders. Half the sum of the two collider widths is the sum
        // of their radii, so the centres must lie further apart than that.
        foreach (IslandController a in all)
            foreach (IslandController b in all.Where(b => b != a))
                Assert.True(Vector2.Distance(a.transform.position, b.transform.position) > (a.GetComponent<CircleCollider2D>().bounds.size.x + b.GetComponent<CircleCollider2D>().bounds.size.x) / 2);
        Assert.Equal(new[] { Owner.Player1, Owner.Player2, Owner.Player3, Owner.None, Owner.None }, all.Take(5).Select(i => i.owner));
        Assert.Equal(2, Object.FindObjectsOfType<AI>().Length);
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void Selection_TapShiftTapBoxAndBackground()
    {
        StartMatch();
        IslandController[] mine = Islands(Owner.Player1);

        // The first tap selects the island and plays the tap sound. The selection sprite is drawn
        // at the island's screen point, which Screen writes with ", " where At uses a space.
        Assert.Contains("Sound: Tap", Tap(mine[0]));
        Assert.Contains("Selection at (" + At(mine[0]).Replace(" ", ", ") + "): sprite Selection", Screen());
        // A second tap on a selected island clears it. Shift keeps the first selection while
        // adding the second island.
        Tap(mine[0]);
        Assert.False(mine[0].IsSelected);
        Tap(mine[0]);
        Tap(mine[1], "shift");
        Assert.Equal(2, Game.GetSelectedIslands().Length);
        // A click on empty sea clears everything. The drag then boxes the whole screen and must
        // select exactly the player's islands, matching Islands(Player1) element by element.
        Run("click 20 20");
        Assert.Empty(Game.GetSelectedIslands());
        Run("drag 1 1 1020 760");
        Assert.Equal(mine, Game.GetSelectedIslands());
    }

    [Fact]
    public void Attack_SendsHalfTheArmiesWhichLandAndCaptureWithARing()
    {
        StartMatch();
        IslandController home = Islands(Owner.Player1)[0], target = Islands(Owner.None)[0];
        home.SetArmies(100);
        target.SetArmies(10);

        // Tapping home and then the neutral target sends half of 100, so the single plane carries
        // 50.
        Tap(home);
        Assert.Contains("Sound: Send", Tap(target));
        Assert.Equal(50, Game.GetPlanes(Owner.Player1).Single().Armies);
        string flight = "";
        while (target.owner != Owner.Player1) flight += Run("wait 0.02");

        Assert.Contains("Sound: Receive", flight);
        // Fifty armies landing on 10 neutral ones leave 40. A ring in #0DF20D, the colour the
        // setup screen shows for Player1's plane, appears at the island.
        Assert.Equal(40, target.Armies);
        Assert.Contains("EventRing(Clone) at (" + At(target).Replace(" ", ", ") + "): sprite Ring #0DF20D", Screen());
    }

    [Theory]
    [InlineData(Owner.Player1, 10, IslandController.PowerUp.None, Owner.Player1, 30)]
    [InlineData(Owner.Player2, 30, IslandController.PowerUp.None, Owner.Player2, 10)]
    [InlineData(Owner.Player2, 20, IslandController.PowerUp.None, Owner.None, 0)]
    [InlineData(Owner.None, 10, IslandController.PowerUp.Plus40, Owner.Player1, 50)]
    public void Landing_ReinforcesReducesNeutralisesOrCapturesWithTheBonus(Owner owner, int armies, IslandController.PowerUp powerUp, Owner after, int left)
    {
        StartMatch();
        IslandController home = Islands(Owner.Player1)[0], target = Islands(Owner.None)[0];
        target.AddPowerUp(powerUp);
        Run("wait 0.02");
        target.SetOwner(owner);
        target.SetArmies(armies);
        // Home keeps 40 and sends half, so the plane brings 20. A Player1 island goes from 10 to
        // 30 and a Player2 island from 30 to 10. A Player2 island with 20 drops to 0 and turns
        // neutral. A neutral island with 10 is captured with 10 left, plus the 40 bonus, giving
        // 50.
        home.SetArmies(40);
        home.SendAttack(target);

        // The plane is landed by hand, so the result does not depend on flight time.
        target.ReceiveAttack(Game.GetPlanes(Owner.Player1).Single());

        Assert.Equal((after, left), (target.owner, target.Armies));
        // An explosion is expected only in the row where an enemy island takes the hit and keeps
        // its owner.
        Assert.Equal(owner == Owner.Player2 && after == owner, Object.FindObjectOfType<ExplosionController>() != null);
    }

    [Fact]
    public void Growth_OwnedIslandsGrowTwiceAsFastWithDoubleGenUpToThreeTimesTheirSize()
    {
        StartMatch();
        IslandController plain = Islands(Owner.Player1)[0], full = Islands(Owner.Player1)[1], boosted = Islands(Owner.None)[0], neutral = Islands(Owner.None)[1];
        boosted.AddPowerUp(IslandController.PowerUp.DoubleGen);
        Run("wait 0.02");
        boosted.SetArmies(0);
        // Plain sends half its armies to the empty DoubleGen island, capturing it for Player1. The
        // plane is landed by hand and then removed.
        plain.SendAttack(boosted);
        PlaneController plane = Game.GetPlanes(Owner.Player1).Single();
        boosted.ReceiveAttack(plane);
        Object.Destroy(plane.gameObject);
        full.SetArmies(89);
        (int plainBefore, int boostedBefore, int neutralBefore) = (plain.Armies, boosted.Armies, neutral.Armies);

        Run("wait 10");

        // Over 10 seconds a plain island gains 7 to 9. The boosted one gains twice its size times
        // 10 over 75, within 2: size 60 gives 16, so 14 to 18 passes.
        Assert.InRange(plain.Armies - plainBefore, 7, 9);
        Assert.InRange(boosted.Armies - boostedBefore, 2 * (int)boosted.GetIslandSize() * 10 / 75 - 2, 2 * (int)boosted.GetIslandSize() * 10 / 75 + 2);
        // Full starts one below 90 and must stop there, and the neutral island gains nothing.
        Assert.Equal(90, full.Armies);
        Assert.Equal(neutralBefore, neutral.Armies);
    }

    [Fact]
    public void PowerUps_AFloatingOneIsCollectedAndBroughtHomeThenAnIslandOneAppears()
    {
        StartMatch();
        Islands(Owner.Player2)[0].SetArmies(0);
        IslandController home = Islands(Owner.Player1)[0];
        while (Game.GetAllFPUs().Length == 0) Run("wait 0.5");
        FloatingPowerUpController fpu = Game.GetAllFPUs()[0];
        int bonus = fpu.GetArmyRequirement();
        Tap(home);
        Tap(fpu);
        PlaneController plane = Game.GetPlanes(Owner.Player1).Single();
        Assert.Equal(bonus, plane.Armies);

        string flight = "";
        while (fpu != null) flight += Run("wait 0.1");
        Assert.Contains("Sound: PowerUp", flight);
        // Collecting the power-up doubles what the plane carries.
        Assert.Equal(2 * bonus, plane.Armies);
        int before = home.Armies;
        while (!Run("wait 0.02").Contains("Sound: Receive")) before = home.Armies;
        Assert.InRange(home.Armies - before, 2 * bonus, 2 * bonus + 1);

        // Waits up to 300 seconds for any island to offer a power-up. Single then requires exactly
        // one such island, with a PowerUpHolder text at its screen point.
        for (int i = 0; i < 300 && Game.GetAllIslands().All(a => a.PowerUpAvailable == IslandController.PowerUp.None); i++) Run("wait 1");
        IslandController center = Game.GetAllIslands().Single(a => a.PowerUpAvailable != IslandController.PowerUp.None);
        Assert.Contains("PowerUpHolder at (" + At(center).Replace(" ", ", ") + "): text \"", Screen());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Intercepts_EnemyPlanesThatMeetFightOnlyWhenTurnedOn(bool intercepts)
    {
        StartMatch(intercepts: intercepts);
        IslandController mine = Islands(Owner.Player1)[0], theirs = Islands(Owner.Player2)[0];
        mine.SetArmies(100);
        theirs.SetArmies(40);
        Islands(Owner.None)[0].SetOwner(Owner.Player2);
        Tap(mine);
        Tap(theirs);
        // Tapping sends 50 of Player1's 100, and Player2's island sends 20 of its 40 back toward
        // mine.
        theirs.SendAttack(mine);
        PlaneController ours = Game.GetPlanes(Owner.Player1).Single();

        string flight = "";
        while (PlanesOf(Owner.Player2) > 0) flight += Run("wait 0.1");

        // With intercepts on, the planes fight: ours loses Player2's 20, leaving 30, and an
        // explosion sound plays. With intercepts off, ours keeps 50.
        Assert.Equal(intercepts ? 30 : 50, ours.Armies);
        Assert.Equal(intercepts, flight.Contains("Sound: Explosion"));
    }

    [Fact]
    public void ComputerOpponents_WaitTheirTimeThenChaseAPowerUpAndAttackAnIsland()
    {
        StartMatch();
        Islands(Owner.Player2)[0].SetArmies(200);
        // No Player2 plane may exist after 14 seconds. Within 5 more seconds, its planes must
        // target both a floating power-up and an island it does not own.
        Run("wait 14");
        Assert.Equal(0, PlanesOf(Owner.Player2));

        Run("wait 5");
        OwnerData[] targets = Game.GetPlanes(Owner.Player2).Select(p => p.Target).ToArray();
        Assert.Contains(targets, t => t is FloatingPowerUpController);
        Assert.Contains(targets, t => t is IslandController && t.owner != Owner.Player2);
    }

    [Theory]
    [InlineData(0, 3, Owner.Player2, Owner.Player3, true)]
    [InlineData(2, 3, Owner.Player2, Owner.Player3, false)]
    [InlineData(1, 4, Owner.Player2, Owner.Player1, false)]
    [InlineData(1, 4, Owner.Player3, Owner.Player4, false)]
    [InlineData(1, 4, Owner.Player3, Owner.Player1, true)]
    public void ComputerOpponents_LeaveTheirAlliesIslandsAlone(int mode, int players, Owner opponent, Owner prey, bool attacks)
    {
        StartMatch(mode, players: players);
        AI[] opponents = Object.FindObjectsOfType<AI>();
        // Every AI whose index plus one differs from the opponent's enum value gets
        // ResetLastAction(1000f), leaving the matching one as the attacker under test.
        for (int i = 0; i < opponents.Length; i++)
            if (i + 1 != (int)opponent) opponents[i].ResetLastAction(1000f);
        foreach (IslandController island in Game.GetAllIslands())
        {
            // Neutral islands go to the prey, and prey islands hold 1 army against 999 elsewhere.
            if (island.owner == Owner.None) island.SetOwner(prey);
            island.SetArmies(island.owner == prey ? 1 : 999);
        }

        bool attacked = false;
        // Forty half-second steps make 20 seconds. It counts as an attack if, at any step, an
        // opponent plane aims at a prey island.
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.5");
            // In mode 0, Player2 attacks Player3; mode 2 with three players stops it. Mode 1 with
            // four players keeps Player2 off Player1 and Player3 off Player4, but lets Player3
            // attack Player1.
            attacked |= Game.GetPlanes(opponent).Any(p => p.Target is IslandController target && target.owner == prey);
        }

        Assert.Equal(attacks, attacked);
    }

    [Fact]
    public void WinAndLose_TakingTheLastEnemyIslandWins()
    {
        StartMatch();
        IslandController home = Islands(Owner.Player1)[0];
        // Sending half of 500 sends 250 at Player2's only island. The loop waits up to 60 seconds
        // and stops at the first scene line.
        home.SetArmies(500);
        Tap(home);
        Tap(Islands(Owner.Player2)[0]);

        string run = "";
        for (int i = 0; i < 60 && !run.Contains("Scene:"); i++) run += Run("wait 1");
        Assert.Contains("Scene: 03a Win Screen", run);
    }

    [Fact]
    public void WinAndLose_LosingEveryIslandLoses()
    {
        StartMatch();
        foreach (IslandController island in Islands(Owner.Player1)) island.SetArmies(0);
        // All of Player1's islands are emptied and Player2 gets 300 armies. The loop allows up to
        // 120 seconds for a scene change.
        Islands(Owner.Player2)[0].SetArmies(300);

        string run = "";
        for (int i = 0; i < 120 && !run.Contains("Scene:"); i++) run += Run("wait 1");
        Assert.Contains("Scene: 03b Lose Screen", run);
    }

    [Theory]
    [InlineData(0, new[] { Owner.Player1, Owner.Player1 }, false, "03a Win Screen")]
    [InlineData(0, new[] { Owner.Player1, Owner.Player1 }, true, "02 Game")]
    [InlineData(0, new[] { Owner.Player2, Owner.Player3 }, false, "03b Lose Screen")]
    [InlineData(1, new[] { Owner.Player1, Owner.Player2 }, false, "03a Win Screen")]
    [InlineData(1, new[] { Owner.Player2, Owner.Player3 }, false, "02 Game")]
    [InlineData(1, new[] { Owner.Player3, Owner.Player4 }, false, "03b Lose Screen")]
    public void WinAndLose_ChecksFollowTheMode(int mode, Owner[] owners, bool enemyPlane, string scene)
    {
        StartMatch(mode, players: 4);
        IslandController[] all = Game.GetAllIslands();
        // In the enemyPlane row, a plane leaves all[1] before the owners are reassigned. The match
        // then stays in 02 Game even though Player1 holds every island.
        if (enemyPlane) all[1].SendAttack(all[2]);
        // Mode 1 treats Player1 with Player2 as a win, Player2 with Player3 as still running, and
        // Player3 with Player4 as a loss.
        for (int i = 0; i < all.Length; i++) all[i].SetOwner(i < owners.Length ? owners[i] : Owner.None);

        Run("wait 0.1");

        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Pause_StopsTimeAndRestartGivesBackTheFirstOwners()
    {
        StartMatch();
        Run("key escape");
        Assert.Equal(0f, Time.timeScale);
        // Escape stops time and shows a Resume button at (512, 450); pressing it restores a time
        // scale of 1 and hides the button.
        Assert.Contains("Resume at (512, 450): button", Screen());
        Run("press Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Resume", Screen());

        IslandController[] all = Game.GetAllIslands();
        Owner[] first = all.Select(i => i.owner).ToArray();
        all[0].SendAttack(all[1]);
        all[2].SetOwner(Owner.Player2);
        all[3].AddPowerUp(IslandController.PowerUp.Plus20);
        // Eleven seconds also let a floating power-up appear, which the next line requires before
        // Restart.
        Run("wait 11", "press Pause");
        Assert.NotEmpty(Game.GetAllFPUs());
        Run("press Restart", "wait 0.1");

        // Restart must restore the first owners, clear planes, floating power-ups and island
        // power-ups, and set the time scale back to 1.
        Assert.Equal(first, all.Select(i => i.owner));
        Assert.Empty(Game.GetAllPlanes());
        Assert.Empty(Game.GetAllFPUs());
        Assert.All(all, i => Assert.Equal(IslandController.PowerUp.None, i.PowerUpAvailable));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Scene: 01a Start Menu", Run("key escape", "press Quit"));
    }

    [Theory]
    [InlineData(0, 0, 2, 5, Owner.Player1, 30, 30)]
    [InlineData(0, 0, 3, 5, Owner.Player1, 60, 60)]
    [InlineData(0, 0, 4, 5, Owner.Player1, 60, 60)]
    [InlineData(0, 1, 4, 5, Owner.Player1, 60, 60)]
    [InlineData(0, 2, 2, 5, Owner.Player1, 30, 30)]
    [InlineData(0, 2, 3, 5, Owner.Player1, 60, 60)]
    [InlineData(0, 2, 4, 5, Owner.Player1, 60, 60)]
    [InlineData(1, 1, 4, 5, Owner.Player1, 30, 30)]
    [InlineData(1, 2, 2, 5, Owner.Player1, 30, 30)]
    [InlineData(1, 2, 3, 5, Owner.Player1, 45, 45)]
    [InlineData(1, 2, 4, 5, Owner.Player1, 60, 60)]
    [InlineData(2, 2, 3, 5, Owner.Player1, 30, 30)]
    [InlineData(2, 2, 4, 5, Owner.Player1, 60, 60)]
    [InlineData(3, 2, 3, 5, Owner.Player1, 30, 30)]
    [InlineData(3, 2, 4, 5, Owner.Player1, 45, 45)]
    [InlineData(2, 0, 4, 5, Owner.None, 50, 50)]
    [InlineData(0, 0, 2, 3, Owner.None, 50, 50)]
    [InlineData(0, 0, 4, 4, Owner.Player4, 60, 90)]
    public void SetInitOwners_FollowsDifficultyModeAndPlayerCount(int difficulty, int mode, int players, int count, Owner owner, int size, int armies)
    {
        StartMatch();
        // The prefs are changed after the match has started, so only this direct SetInitOwners
        // call reads them.
        IslandController island = Islands(Owner.None)[0];
        island.SetIslandSize(50);
        PlayerPrefsManager.SetDifficulty(difficulty);
        PlayerPrefsManager.SetMode(mode);
        PlayerPrefsManager.SetNumPlayers(players);

        Game.SetInitOwners(island, count);

        // In these rows, difficulty 1, mode 2, three players and count 5 make the island Player1's
        // with size and armies 45. Count 3 with two players leaves it neutral at 50 and 50. Count
        // 4 with four players makes it Player4's with size 60 and 90 armies.
        Assert.Equal((owner, size, armies), (island.owner, (int)island.GetIslandSize(), island.Armies));
    }
}
