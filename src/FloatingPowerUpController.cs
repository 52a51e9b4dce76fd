/*
 * A floating bonus that adds armies to the first plane that reaches it, then plays a sound and
 * removes itself. If none was set in the scene, Start rolls a random bonus, and the label text
 * shows the amount. GetArmyRequirement equals the bonus size; the AI uses it to decide which
 * islands may go for it. FPUAttack sends the player's selected islands at it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingPowerUpController : OwnerData {

    public enum FloatingPowerUp { Random, None, Plus10, Plus20, Plus40 }
    public FloatingPowerUp PowerUpAvailable = FloatingPowerUp.None;
    private TMPro.TextMeshPro powerText;
    private MusicPlayer musicPlayer;
    private bool collected;

    protected override void Start()
    {
        base.Start();
        // Rolls a bonus only when none was set in the scene. Awake has already found the label, so
        // the text can be set here.
        if(PowerUpAvailable == FloatingPowerUp.None)
        {
            SetPowerUpAvailable(FloatingPowerUp.Random);
        }
        musicPlayer = FindObjectOfType<MusicPlayer>();
    }

    protected override void Awake()
    {
        base.Awake();
        // Found in Awake so it is ready before Start or any outside call to SetPowerUpAvailable.
        powerText = GetComponentInChildren<TMPro.TextMeshPro>();
    }

    internal void SetPowerUpAvailable(FloatingPowerUp powerUp = FloatingPowerUp.Random)
    {
        if(powerUp == FloatingPowerUp.Random)
        {
            PowerUpAvailable = GetRandomPowerUp();
        }
        else
        {
            PowerUpAvailable = powerUp;
        }
        // For None the label text is left unchanged.
        switch (PowerUpAvailable)
        {
            case FloatingPowerUp.Plus10:
                powerText.text = "+10";
                break;
            case FloatingPowerUp.Plus20:
                powerText.text = "+20";
                break;
            case FloatingPowerUp.Plus40:
                powerText.text = "+40";
                break;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    public static FloatingPowerUp GetRandomPowerUp()
    {
        // The integer Range excludes its upper bound, so only 2, 3 or 4 come out: Plus10, Plus20
        // or Plus40. Random and None never do.
        return (FloatingPowerUp)Random.Range(2, 5);
    }

    /// <summary>
    /// Adds the bonus to the arriving plane's armies, plays the power-up sound if a MusicPlayer
    /// exists, and destroys the bonus. Each bonus can be collected only once.
    /// </summary>
    public void ReceiveAttack(PlaneController attackPlane)
    {
        // A plane arriving in the same frame, before the destroy takes effect, finds it collected.
        if (collected)
        {
            return;
        }
        collected = true;
        switch (PowerUpAvailable)
        {
            case FloatingPowerUp.Plus10:
                attackPlane.SetArmies(attackPlane.Armies + 10);
                break;
            case FloatingPowerUp.Plus20:
                attackPlane.SetArmies(attackPlane.Armies + 20);
                break;
            case FloatingPowerUp.Plus40:
                attackPlane.SetArmies(attackPlane.Armies + 40);
                break;
        }

        if (musicPlayer != null)
        {
            musicPlayer.PlayPowerUp();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Returns the bonus size (10, 20 or 40), or 0 when there is no bonus.
    /// </summary>
    public int GetArmyRequirement()
    {
        switch (PowerUpAvailable)
        {
            case FloatingPowerUp.Plus10:
                return 10;
            case FloatingPowerUp.Plus20:
                return 20;
            case FloatingPowerUp.Plus40:
                return 40;
            default:
                return 0;
        }
    }

    internal void FPUAttack()
    {
        // Does nothing unless at least one island is selected in the gameManager inherited from
        // OwnerData.
        if (gameManager.GetSelectedIslands().Length > 0)
        {
            gameManager.AttackFPU(this);
        }
    }
}
