/*
 * Shared base for islands and planes that holds the owner, army count and on-screen number, and
 * decides whether two owners are allies under the saved game mode.
 */
using UnityEngine;
using TMPro;

public class OwnerData : MonoBehaviour {
	public enum Owner{
		Player1,Player2,Player3,Player4,None,Any
	}

	public GameManager gameManager;
	internal Owner owner;
	public int Armies;
	public TextMeshPro armyText;

	protected virtual void Awake(){
		gameManager = FindObjectOfType<GameManager>();
		armyText = transform.GetComponentInChildren<TextMeshPro>();
	}

	protected virtual void Start () {}

	public void SetArmies(int armies){
		// Negative counts are clamped to zero, so a subtraction that overshoots leaves 0.
		if (armies < 0){
			armies = 0;
		}
		Armies = armies;
		if (armyText != null)
		{
			armyText.text = Armies.ToString();
		}
	}

	internal virtual void SetOwner(Owner player){
		owner = player;
		if (armyText != null){
			armyText.color = GetPlayerColor();
		}
	}

	public bool IsFriendly(OwnerData otherOwner){
		int mode = PlayerPrefsManager.GetMode();
		// Neutral never counts as friendly, in any mode.
		if (this.owner == Owner.None || otherOwner.owner == Owner.None){
			return false;
		}

		if (mode == 0){
			if (this.owner == otherOwner.owner){
				return true;
			} else {
				return false;
			}
		} else if (mode == 1){
			if (this.owner == Owner.Player1 || this.owner == Owner.Player2){
				if (otherOwner.owner == Owner.Player1 || otherOwner.owner == Owner.Player2){
					return true;
				} else {
					return false;
				}
			} else if (otherOwner.owner == Owner.Player3 || otherOwner.owner == Owner.Player4){
				return true;
			} else {
				return false;
			}
		} else {
			if (this.owner == Owner.Player1){
				if (otherOwner.owner == Owner.Player1){
					return true;
				} else {
					return false;
				}
			} else {
				if (otherOwner.owner == Owner.Player1){
					return false;
				} else {
					return true;
				}
			}
		}
	}

	public Color GetPlayerColor(){
		return GetPlayerColor(owner);		
	}

	public static Color GetPlayerColor(Owner myOwner){

		if (myOwner == Owner.Player1){
			return ColorRef.Player1Color;
		} else if (myOwner == Owner.Player2){
			return ColorRef.Player2Color;
		} else if (myOwner == Owner.Player3){
			return ColorRef.Player3Color;
		} else if (myOwner == Owner.Player4){
			return ColorRef.Player4Color;
		} else {
			return ColorRef.PlayerNoneColor;
		}
	}
}
