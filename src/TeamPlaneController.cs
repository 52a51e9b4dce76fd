/*
 * Backs one player swatch on the setup screen. Awake caches the Image and hooks the Button click
 * to CycleColor, which advances that owner's colour through ColorRef and repaints it from
 * OwnerData. SetOwner needs Awake to have run first, which Instantiate ensures for an active
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamPlaneController : MonoBehaviour
{
    // OWNER VARS
    internal OwnerData.Owner owner;

    // SPRITE VARS
    private Image BackgroundSprite;

    private void Awake()
    {
        // Get sprite references
        BackgroundSprite = GetComponent<Image>();

        // Get button reference and add onclick event
        Button button = GetComponent<Button>();
        button.onClick.AddListener(CycleColor);
    }

    public void CycleColor()
    {
        ColorRef.CycleColor(owner);
        BackgroundSprite.color = OwnerData.GetPlayerColor(owner);
    }

    internal void SetOwner(OwnerData.Owner player)
    {
        owner = player;
        BackgroundSprite.color = OwnerData.GetPlayerColor(owner);
    }
}
