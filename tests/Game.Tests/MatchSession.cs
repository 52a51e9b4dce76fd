using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>A match started from the setup screen, with its islands found where the player sees them.</summary>
public abstract class MatchSession : PlayerSession
{
    protected static GameManager Game => Object.FindObjectOfType<GameManager>();

    protected void StartMatch(int mode = 0, int difficulty = 0, int players = 2, bool intercepts = false)
    {
        PlayerPrefsManager.SetMode(mode);
        PlayerPrefsManager.SetDifficulty(difficulty);
        PlayerPrefsManager.SetNumPlayers(players);
        PlayerPrefsManager.SetIntercepts(intercepts);
        Run("wait 2.5", "press Play", "press Start");
    }

    protected static IslandController[] Islands(OwnerData.Owner owner) => Game.GetIslands(owner);

    /// <summary>Where the player sees the object on the screen, as "X Y".</summary>
    protected static string At(Component shown)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(shown.transform.position);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", p.x, p.y);
    }

    protected string Tap(Component shown, string then = "") => Run(("click " + At(shown) + " " + then).Trim());

    protected static int PlanesOf(OwnerData.Owner owner) => Game.GetPlanes(owner).Length;
}
