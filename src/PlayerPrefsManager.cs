/*
 * Static getters and setters keep audio, graphics and match settings in Unity PlayerPrefs under
 * fixed string keys. Each numeric setter checks its value against an inclusive range. Out of
 * range, it logs an error and writes nothing, so the value stored before stays. Booleans are
 * stored as the ints 1 and 0. For a key never written, the getters return the PlayerPrefs default
 * of 0, 0f or false.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    /// <summary>
    /// These key strings identify the saved data, so renaming one leaves values already saved under
    /// the old name unreachable.
    /// </summary>
    const string MUSIC_VOLUME_KEY = "music_volume";
    const string MUSIC_MUTE_KEY = "music_mute";
    const string SFX_VOLUME_KEY = "sfx_volume";
    const string SFX_MUTE_KEY = "sfx_mute";
    const string GRAPHICS_KEY = "graphics_quality";
    const string MODE_KEY = "mode";
    const string DIFFICULTY_KEY = "difficulty";
    const string INTERCEPTS_KEY = "can_intercept";
    const string NUM_PLAYERS_KEY = "num_players";

    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY);
    }

    public static void SetMusicVolume(float volume)
    {
        // Accepts -80 through 20 inclusive; for example 25 is logged and dropped, and the earlier
        // stored volume stays.
        if (volume >= -80f && volume <= 20f)
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, volume);
        }
        else
        {
            Debug.LogError("Music volume out of range");
        }
    }

    public static bool GetMusicMute()
    {
        // Any stored non-zero int reads as true; a missing key reads 0 and so returns false.
        if (PlayerPrefs.GetInt(MUSIC_MUTE_KEY) == 0)
            return false;
        else
            return true;
    }

    public static void SetMusicMute(bool isMute)
    {
        if (isMute)
        {
            PlayerPrefs.SetInt(MUSIC_MUTE_KEY, 1);
        }
        else
        {
            PlayerPrefs.SetInt(MUSIC_MUTE_KEY, 0);
        }
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(SFX_VOLUME_KEY);
    }

    public static void SetSFXVolume(float volume)
    {
        // Same inclusive range as music volume.
        if (volume >= -80f && volume <= 20f)
        {
            PlayerPrefs.SetFloat(SFX_VOLUME_KEY, volume);
        }
        else
        {
            Debug.LogError("SFX volume out of range");
        }
    }

    public static bool GetSFXMute()
    {
        if (PlayerPrefs.GetInt(SFX_MUTE_KEY) == 0)
            return false;
        else
            return true;
    }

    public static void SetSFXMute(bool isMute)
    {
        if (isMute)
        {
            PlayerPrefs.SetInt(SFX_MUTE_KEY, 1);
        }
        else
        {
            PlayerPrefs.SetInt(SFX_MUTE_KEY, 0);
        }
    }

    public static void SetDifficulty(int difficulty)
    {
        // Valid indexes are 0 to 3 inclusive; 4 or -1 is logged and not stored.
        if (difficulty >= 0 && difficulty < 4)
        {
            PlayerPrefs.SetInt(DIFFICULTY_KEY, difficulty);
        }
        else
        {
            Debug.LogError("Attempted to set difficulty to an invalid value.");
        }
    }

    public static int GetDifficulty()
    {
        return PlayerPrefs.GetInt(DIFFICULTY_KEY);
    }

    public static void SetNumPlayers(int numPlayers)
    {
        // Stores the real player count of 2 to 4, not a dropdown index; the setup screen converts
        // by adding or subtracting 2.
        if (numPlayers >= 2 && numPlayers <= 4)
        {
            PlayerPrefs.SetInt(NUM_PLAYERS_KEY, numPlayers);
        }
        else
        {
            Debug.LogError("Attempted to set number of players to an invalid value.");
        }
    }

    public static int GetNumPlayers()
    {
        return PlayerPrefs.GetInt(NUM_PLAYERS_KEY);
    }

    public static void SetGraphics(int qualityIndex)
    {
        // Accepts 0 to 3 inclusive, with the same log-and-skip handling as the other setters.
        if (qualityIndex >= 0 && qualityIndex <= 3)
        {
            PlayerPrefs.SetInt(GRAPHICS_KEY, qualityIndex);
        }
        else
        {
            Debug.LogError("Attempted to set graphics to an invalid value.");
        }
    }

    public static int GetGraphics()
    {
        return PlayerPrefs.GetInt(GRAPHICS_KEY);
    }

    public static bool GetIntercepts()
    {
        // Same 0/1 encoding as the mute flags.
        if (PlayerPrefs.GetInt(INTERCEPTS_KEY) == 0)
            return false;
        else
            return true;
    }

    public static void SetIntercepts(bool canIntercept)
    {
        if (canIntercept)
        {
            PlayerPrefs.SetInt(INTERCEPTS_KEY, 1);
        }
        else
        {
            PlayerPrefs.SetInt(INTERCEPTS_KEY, 0);
        }
    }

    public static void SetMode(int modeIndex)
    {
        // Index 0 to 2; the setup screen treats 0 as free-for-all, 1 as teams and 2 as one-on-one.
        if (modeIndex >= 0 && modeIndex <= 2)
        {
            PlayerPrefs.SetInt(MODE_KEY, modeIndex);
        }
        else
        {
            Debug.LogError("Attempted to set mode to an invalid value.");
        }
    }

    public static int GetMode()
    {
        return PlayerPrefs.GetInt(MODE_KEY);
    }
}
