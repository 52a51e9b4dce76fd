/*
 * A plane that carries armies to its Target. Each LateUpdate moves it in one of three states:
 * cruising toward the target, turning back after a power-up pickup, or diving into an island.
 * Reaching the target island hands the armies over at once through ReceiveAttack, and the plane is
 * destroyed after the dive. When intercepts are enabled, hostile planes that touch fight by
 * subtracting armies.
 */
using UnityEngine;
using TMPro;

public class PlaneController : OwnerData{
	public float speed = 50;
	public OwnerData Target;

	public GameObject Explosion;

	private Animator PlaneDive;
	private bool isDiving = false;
	private bool isTurning = false;
	private float diveTime = 1;
	private Vector3 turningTarget;

	private Vector3 startDivePosition;
	private float diveStartTime;

	protected override void Start(){
		base.Start();
		PlaneDive = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		if (Target == null){
			// A lost target sends the plane back, and ReturnPlane sets its home island as the new
			// Target for the lines below.
			ReturnPlane(null);
		}

		float step = speed * Time.deltaTime;

		if (isDiving){
			// The dive runs from where it started to the island over diveTime seconds: t = elapsed
			// / 1 s, so it arrives just as the delayed Destroy fires.
			transform.position = Vector2.Lerp(startDivePosition,Target.transform.position,(Time.time - diveStartTime)/diveTime);
		} else if (isTurning){
			transform.position = Vector2.MoveTowards(transform.position,turningTarget,step);
		} else {
			transform.position = Vector2.MoveTowards(transform.position,Target.transform.position,step);
			if (Target.transform.position.y == transform.position.y){
				transform.position = new Vector3(transform.position.x,transform.position.y+1,transform.position.z);
			}
			// Points the plane's x axis at the target, then resets the number's rotation so it
			// stays upright.
			transform.right = Target.transform.position - transform.position;
			armyText.transform.rotation = Quaternion.identity;
		}
	}

	internal override void SetOwner(Owner player){
		owner = player;
		if (armyText != null){
			// This override does not call the base method. An owner colour of (13,13,13) makes the
			// number (121,121,121) instead.
			if(GetPlayerColor() == ColorRef.getColor(13,13,13))
			{
				armyText.color = ColorRef.getColor(121,121,121);
			}else
			{
				armyText.color = GetPlayerColor();
			}
		}
	}

	public float DistanceToTarget(){
		return Vector2.Distance(Target.transform.position,transform.position);
	}

	void OnTriggerStay2D(Collider2D other){
		// This also catches a plane already overlapping its target when it was set, and isDiving
		// stops repeated landings.
		if (!isDiving && other.GetComponent<IslandController>() != null){
			IslandController i = other.GetComponent<IslandController>();
			if (Target == i){
				AttackDive(i);
			}
		}	
	}

	void OnTriggerEnter2D(Collider2D other){
		
		if (other.GetComponent<IslandController>() != null){
			IslandController i = other.GetComponent<IslandController>();
			if (i != null && i == Target){
				AttackDive(i);
			}
		} else if (other.GetComponent<PlaneController>() != null){
			//check if intercepts enabled
			if (!PlayerPrefsManager.GetIntercepts()){
				return;
			}
			PlaneController enemyPlane = other.GetComponent<PlaneController>();
			if (enemyPlane.owner == owner){
				return;
			}
			if(IsFriendly(enemyPlane)){
				return;
			}
			// The larger plane survives with the difference: 12 against 5 leaves 7. The smaller
			// plane does nothing in its own handler, because the larger plane's handler removes
			// it.
			if (enemyPlane.Armies < Armies){
				SetArmies(Armies - enemyPlane.Armies);
				enemyPlane.SetArmies(0);
				Destroy(enemyPlane.gameObject);
				Instantiate(Explosion,enemyPlane.transform.position,Quaternion.identity);
				gameManager.PlayInterceptSound();
			} else if (enemyPlane.Armies == Armies){
				enemyPlane.SetArmies(0);
				Destroy(enemyPlane.gameObject);
				Instantiate(Explosion,enemyPlane.transform.position,Quaternion.identity);
				Destroy(transform.gameObject);
				Instantiate(Explosion,transform.position,Quaternion.identity);
				gameManager.PlayInterceptSound();
			}
		} else if (other.GetComponent<FloatingPowerUpController>() != null){
			FloatingPowerUpController f = other.GetComponent<FloatingPowerUpController>();
			if (f != null && f == Target){
				// The power-up takes the armies, and then the plane turns back toward home.
				f.ReceiveAttack(this);
				ReturnPlane(f);
			}

		}
	}

	private void ReturnPlane(FloatingPowerUpController fpu = null){
		PlaneDive.SetTrigger("TurnAround");
		isTurning = true;
		turningTarget = new Vector3();
		if (fpu != null){
			turningTarget.x = fpu.transform.position.x;
			turningTarget.y = fpu.transform.position.y;
			turningTarget.z = fpu.transform.position.z;
		} else {
			float returnDistance = 10f;
			// Without a power-up, the turn point lies 10 units along the plane's forward axis.
			turningTarget.x = transform.position.x + (transform.forward.x * returnDistance);
			turningTarget.y = transform.position.y + (transform.forward.y * returnDistance);
			turningTarget.z = transform.position.z;
		}
		// The home island is the parent set at launch, so arriving there becomes a friendly
		// landing that returns the armies.
		Target = GetComponentInParent<IslandController>();

	}

	public void PlaneReturnDone(){
		// Ends the turning state, so LateUpdate goes back to flying straight at Target.
		isTurning = false;
	}

	public PhantomPlaneController MakePhantom(){
		PhantomPlaneController newPhantom = new PhantomPlaneController();
		newPhantom.SetArmies(Armies);
		newPhantom.SetOwner(owner);
		return newPhantom;
	}

	private void AttackDive(IslandController island){
		// Armies are applied on contact, before the dive animation plays. The number is hidden and
		// the plane is removed after diveTime.
		island.ReceiveAttack(this);
		PlaneDive.SetTrigger("GoDive");
		armyText.enabled = false;
		Destroy(gameObject,diveTime);
		isDiving = true;
		startDivePosition = transform.position;
		diveStartTime = Time.time;
	}
}
