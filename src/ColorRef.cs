/*
 * Holds the current colour of each player and a fixed list of eight options. It lets a player's
 * colour be cycled to the next option no other player is using.
 */
using UnityEngine;

public class ColorRef : MonoBehaviour {

    public static Color Player1Color = getColor(13, 242, 13, 255); //Green
    public static Color Player2Color = getColor(242, 13, 13, 255); //Red
    public static Color Player3Color = getColor(242, 242, 13, 255); //Yellow
    public static Color Player4Color = getColor(13, 13, 13, 255); //Black
    public static Color PlayerNoneColor = getColor(255, 255, 255, 255);
    public static Color[] ColorOptions =    {getColor(13, 242, 13, 255), //Green
                                            getColor(242, 13, 13, 255), //Red
                                            getColor(242, 242, 13, 255),//Yellow
                                            getColor(13, 242, 242, 255),//Cyan
                                            getColor(242, 13, 242, 255),//Magenta
                                            getColor(242, 121, 13, 255),//Orange
                                            getColor(13, 13, 242, 255),//Blue
                                            getColor(13, 13, 13, 255),//Black
                                        };

    /// <param name="r">Red [0-255]</param>
    /// <param name="g">Green [0-255]</param>
    /// <param name="b">Blue [0-255]</param>
    /// <param name="a">Alpha [0-255]</param>
    public static Color getColor(int r, int g, int b, int a = 255)
    {
        // Scales each channel from 0–255 to Unity's 0–1 range, so 242 becomes about 0.949.
        return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a / 255);
    }

    /// <summary>
    /// Steps forward through ColorOptions from the player's current index, wrapping to the start. A
    /// player's own colour counts as used, so it always moves on. Only four players hold option
    /// colours and there are eight options, so a free colour is always found. If the current colour
    /// is not in the list, the search starts at index 0.
    /// </summary>
    public static void CycleColor(OwnerData.Owner owner)
    {
        int colorNum = GetColorNum(OwnerData.GetPlayerColor(owner));
        while (true)
        {
            // Setting -1 makes the pre-increment below land on index 0 after the last option.
            if (colorNum >= ColorOptions.Length - 1) { colorNum = -1; }
            if (!ColorIsUsed(ColorOptions[++colorNum]))
            {
                SetPlayerColor(owner, ColorOptions[colorNum]);
                break;
            }
        }
    }

    /// <summary>
    /// Owners other than Player1–Player4 are ignored.
    /// </summary>
    private static void SetPlayerColor(OwnerData.Owner owner, Color color)
    {
        if (owner == OwnerData.Owner.Player1) { Player1Color = color; }
        else if (owner == OwnerData.Owner.Player2) { Player2Color = color; }
        else if (owner == OwnerData.Owner.Player3) { Player3Color = color; }
        else if (owner == OwnerData.Owner.Player4) { Player4Color = color; }
    }

    private static int GetColorNum(Color color)
    {
        for (int i = 0; i < ColorOptions.Length; ++i)
        {
            if (color == ColorOptions[i])
            {
                return i;
            }
        }
        // -1 means the colour is not in the list; CycleColor then begins at the first option.
        return -1;
    }

    public static bool ColorIsUsed(Color color)
    {
        return (color == Player1Color || color == Player2Color || color == Player3Color || color == Player4Color);
    }

}
