/*
 * Runs one island: it grows its army on a timer, sends planes that carry part of its army,
 * resolves planes that land on it, and can hold a power-up that goes to whoever captures it. A
 * battle subtracts one army count from the other. The larger side keeps the difference, and a tie
 * leaves the island neutral. PhantomIslandController repeats the same landing arithmetic on a bare
 * copy made by MakePhantom, so outcomes can be predicted without touching the scene.
 */
using UnityEngine;
using TMPro;

public class IslandController : OwnerData{
	public enum PowerUp{
		Random,None,Plus10,Plus20,Plus40,DoubleGen
	}

	public GameObject planePrefab;
	public int islandID;
	public GameObject eventRingPrefab;
	public GameObject Highlight;
	public GameObject PowerUpHolder;
	private TextMeshPro powerText;
	public GameObject Explosion;
	public PowerUp PowerUpAvailable = PowerUp.None;

	/// <summary>
	/// Set only by ApplyPowerUp, and read by IncrementArmy to double growth.
	/// </summary>
	private PowerUp PowerUpOwned = PowerUp.None;

	private float IslandSize = 5;

	private float SizeScaler = 0.6f;
	private SpriteRenderer selectionSprite;

	private bool isSelected = false;
	private float lastRegen = 0;
	private float regenTime;

	/// <summary>
	/// Growth cap multiplier: an island of size 30 stops growing at 90 armies.
	/// </summary>
	private float maxArmyMult = 3;

	private MusicPlayer musicPlayer;

	public int minSize = 30;
	public int maxSize = 60;

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so the defaults give 30 to 59 and
	/// never maxSize.
	/// </summary>
	public void SetRandomSize(){
		SetIslandSize(Random.Range(minSize,maxSize));
	}

	public void SetIslandSize(float size){
		if (size < minSize){
			size = minSize;
		} else if (size > maxSize){
			size = maxSize;
		}
		IslandSize = size;
		AdjustIslandSize();
	}

	public float GetIslandSize(){
		return IslandSize;
	}

	public void IncrementArmy(){
		int incrementAmount = 1;
		// With size 30 (cap 90), 88 armies grow by two to 90. At 89 the island gets only one, and
		// at 90 it gets nothing.
		if(PowerUpOwned == PowerUp.DoubleGen && (Armies + incrementAmount < IslandSize * maxArmyMult)){
			incrementAmount = 2;
		}

		if (Armies < IslandSize * maxArmyMult){
				SetArmies(Armies+incrementAmount);
		}
	}

	public bool HasEnoughToAttack{get{
		// Checks the island as it will be once planes in flight land. It must still be ours and
		// hold more than half its size, so size 40 needs at least 21 armies.
		PhantomIslandController postIslanding = gameManager.GetAfterIncoming(this);

		if(postIslanding.owner == this.owner && postIslanding.Armies > GetIslandSize()/2){
			return true;
		} 
		return false;
	}}

	public void SetSelection(bool isSelected){
		// Only Player1 islands can end up selected. The tap sound plays only when the island is
		// selected.
		if (owner != Owner.Player1){
			this.isSelected = false;
		} else {
			this.isSelected = isSelected;
		}
		if (this.isSelected){
			selectionSprite.enabled = true;
			if(musicPlayer != null){
				musicPlayer.PlayTap();
			}
		} else {
			selectionSprite.enabled = false;
		}
	}
	public bool IsSelected{get{return isSelected;}}

	protected override void Start(){
		base.Start();

		musicPlayer = FindObjectOfType<MusicPlayer>();

		selectionSprite = transform.Find("Selection").GetComponent<SpriteRenderer>();
		selectionSprite.enabled = false;

		AdjustIslandSize();
		if (Armies == 0){
			SetArmies((int)IslandSize);
		}
		lastRegen = Time.time;
		// Seconds per growth tick fall as size rises: size 30 ticks every 2.5 s, size 60 every
		// 1.25 s.
		regenTime  = 75/IslandSize;
		islandID = ++GameManager.islandCount;
	}

	protected override void Awake(){
		base.Awake();
		Highlight = transform.Find("OwnerHighlight").gameObject;
		Highlight.SetActive(false);
		PowerUpHolder = transform.Find("PowerUpHolder").gameObject;
		PowerUpHolder.SetActive(false);
		powerText = PowerUpHolder.GetComponentInChildren<TextMeshPro>();
	}

	void Update () {
		if (Time.time > lastRegen){
			// Stepping by a fixed amount, rather than jumping to the current time, lets a slow
			// frame catch up over later frames, one tick per frame. The clock also runs on neutral
			// islands, which just skip growth.
			lastRegen += regenTime;

			if (owner != Owner.None){
				IncrementArmy();
			}
		}	
	}

	public void IslandClick(){
		// Shift toggles only the player's own islands. Without shift, any existing selection
		// attacks this island; otherwise selection toggles, which SetSelection refuses for islands
		// not owned by Player1.
		if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)){
			if (owner == Owner.Player1){
				SetSelection(!IsSelected);
			}
		} else if (gameManager.GetSelectedIslands().Length > 0){
			gameManager.PlayerAttack(this);
		} else {
			SetSelection(!IsSelected);
		}
	}

	public void SendAttack(IslandController Target){
		if (Armies < 2){
			return;
		}
		if (this == Target){
			Debug.Log("Can't attack self!");
			return;
		}

		Vector3 offset = new Vector3(0,0,-5);
		PlaneController anAttackingPlane = Instantiate(planePrefab,transform.position+offset,transform.rotation).GetComponent<PlaneController>();
		// Half rounded down flies out: 7 armies send 3 and keep 4. The two-army minimum above
		// makes sure at least one stays home.
		int sendSize = Armies/2;
		anAttackingPlane.SetArmies(sendSize);
		anAttackingPlane.SetOwner(owner);
		SetArmies(Armies-sendSize);
		anAttackingPlane.Target = Target;
		// The parent link is how a returning plane finds home, since ReturnPlane targets its
		// parent island.
		anAttackingPlane.transform.parent = transform;
	}

	internal bool SendFPUAttack(FloatingPowerUpController fpu){
		int army = fpu.GetArmyRequirement();
		// The island must hold strictly more than the requirement, so at least one army stays
		// behind; otherwise nothing is sent and it returns false.
		if (Armies <= army){
			return false;
		}

		Vector3 offset = new Vector3(0,0,-5);
		PlaneController plane = Instantiate(planePrefab,transform.position+offset,transform.rotation).GetComponent<PlaneController>();
		plane.SetArmies(army);
		plane.SetOwner(owner);
		SetArmies(Armies-army);
		plane.Target = fpu;
		plane.transform.parent = transform;

		return true;
	}

	public void ReceiveAttack(PlaneController attackPlane){
		if (IsFriendly(attackPlane)){
			SetArmies(Armies+attackPlane.Armies);
		} else {
			int armyDiff = Armies - attackPlane.Armies;

			if (armyDiff > 0){
				SetArmies(armyDiff);
				Instantiate(Explosion,transform.position + new Vector3(0,0,-5),Quaternion.identity);
			} else if (armyDiff == 0){
				SetArmies(0);
				SetOwner(Owner.None);
				SetSelection(false);
			} else {
				// With 10 defenders and 14 attackers, the attacker's owner takes the island with
				// 4. The power-up is applied after the owner changes, so its bonus goes to the new
				// owner.
				SetOwner(attackPlane.owner);
				SetArmies(-armyDiff);
				SetSelection(false);

				if (PowerUpAvailable != PowerUp.None){
					ApplyPowerUp();
				}
				//play effect
				EventRing r = Instantiate(eventRingPrefab,transform).GetComponent<EventRing>();
				r.SetRingColor(attackPlane.GetPlayerColor());

			}
		}
		if(musicPlayer != null){
			musicPlayer.PlayReceive();
		}
	}

	internal override void SetOwner(Owner player){

		base.SetOwner(player);

		if (player != Owner.None){
			Highlight.SetActive(true);
			Highlight.GetComponent<SpriteRenderer>().color = OwnerData.GetPlayerColor(player);
		} else {
			Highlight.SetActive(false);
		}
	}

	/// <summary>
	/// Army bonuses apply once, while DoubleGen persists through PowerUpOwned. The offer is cleared
	/// in every case.
	/// </summary>
	private void ApplyPowerUp(){
		switch (PowerUpAvailable){
		case PowerUp.Plus10:
			PowerUpHolder.GetComponent<PowerUpController>().PowerUpAchieved();
			SetArmies(Armies + 10);
			break;
		case PowerUp.Plus20:
			PowerUpHolder.GetComponent<PowerUpController>().PowerUpAchieved();
			SetArmies(Armies + 20);
			break;
		case PowerUp.Plus40:
			PowerUpHolder.GetComponent<PowerUpController>().PowerUpAchieved();
			SetArmies(Armies + 40);
			break;
		case PowerUp.DoubleGen:
			PowerUpHolder.GetComponent<PowerUpController>().PowerUpOwned(true);
			PowerUpOwned = PowerUp.DoubleGen;
			break;
		}
		PowerUpAvailable = PowerUp.None;
	}

	public void AdjustIslandSize(){
		float val = IslandSize * SizeScaler;
		transform.localScale = new Vector3(val,val,val);
	}

	public PhantomIslandController MakePhantom(){
		PhantomIslandController newPhantom = new PhantomIslandController();
		newPhantom.SetArmies(Armies);
		newPhantom.SetOwner(owner);
		return newPhantom;
	}

	internal void AddPowerUp(PowerUp power = PowerUp.Random){
		// The guards apply only to a real or random power-up, and reject islands that already have
		// one or are owned. Passing None skips them and clears the offer.
		if (power != PowerUp.None){
			if(PowerUpAvailable != PowerUp.None){
				Debug.LogWarning("Attempted to add a powerup to an island that already has a powerup.");
				return;
			}
			if(owner != Owner.None){
				Debug.LogWarning("Attempted to add powerup to island already owned.");
				return;
			}
		}

		if (power == PowerUp.Random){
			power = GetRandomPowerUp();
		}

		switch (power){
			case PowerUp.Plus10:
				powerText.text = "+10";
				PowerUpAvailable = PowerUp.Plus10;
				break;
			case PowerUp.Plus20:
				powerText.text = "+20";
				PowerUpAvailable = PowerUp.Plus20;
				break;
			case PowerUp.Plus40:
				powerText.text = "+40";
				PowerUpAvailable = PowerUp.Plus40;
				break;
			case PowerUp.DoubleGen:
				powerText.text = "x2";
				PowerUpAvailable = PowerUp.DoubleGen;
				break;
			case PowerUp.None:
				powerText.text = "";
				PowerUpAvailable = PowerUp.None;
				break;
		}
		if (PowerUpAvailable != PowerUp.None){
			PowerUpHolder.SetActive(true);
		} else {
			PowerUpHolder.SetActive(false);
		}
	}

	public static PowerUp GetRandomPowerUp(){
		// With six enum values this picks 2 to 5, so Plus10, Plus20, Plus40 or DoubleGen, never
		// Random or None.
		return (PowerUp)Random.Range(2,System.Enum.GetValues(typeof(PowerUp)).Length);
	}
}

/// <summary>
/// Landings here compare owners by plain equality instead of IsFriendly, and apply no power-ups,
/// effects or sound.
/// </summary>
public class PhantomIslandController{
	public int Armies;
	internal OwnerData.Owner owner = OwnerData.Owner.None;

	public void SetArmies(int armies){
		if (armies < 0){
			armies = 0;
		}
		Armies = armies;
	}

	internal void SetOwner(OwnerData.Owner player){
		owner = player;
	}

	public void ReceiveAttack(PlaneController attackPlane){
		ReceiveAttack(attackPlane.MakePhantom());
	}

	public void ReceiveAttack(PhantomPlaneController attackPlane){
		if (attackPlane.owner == owner){
			SetArmies(Armies+attackPlane.Armies);
		} else {
			int armyDiff = Armies - attackPlane.Armies;

			if (armyDiff > 0){
				SetArmies(armyDiff);
			} else if (armyDiff == 0){
				SetArmies(0);
				SetOwner(OwnerData.Owner.None);
			} else {
				SetOwner(attackPlane.owner);
				SetArmies(-armyDiff);
			}
		}	
	}
}
