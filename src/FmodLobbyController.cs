using UnityEngine;

/// <summary>
/// Kept across scenes: keeps which lobby music and effects play; the sound device is not here.
/// </summary>
public class FmodLobbyController : MonoBehaviour
{
    public static FmodLobbyController instance;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        // The switches the settings saved (SettingsController: 1 on, 0 off; on when never saved).
        bMusicOn = PlayerPrefs.GetInt("bis_music_on", 1) == 1;
        bSFXOn = PlayerPrefs.GetInt("bis_sfx_on", 1) == 1;
    }

    #region Settings and quests

    /// <summary>
    /// The settings' music and effects switches; an effect only plays while effects are on.
    /// </summary>
    public bool bMusicOn = true;
    public bool bSFXOn = true;
    /// <summary>
    /// The last effect played.
    /// </summary>
    public string LastSFX = string.Empty;

    public void ToggleMusic(bool bis_on)
    {
        bMusicOn = bis_on;
    }

    public void ToggleSFX(bool bis_on)
    {
        bSFXOn = bis_on;
    }

    /// <summary>
    /// A quest's reward is claimed.
    /// </summary>
    public void PlayChallenge()
    {
        if (bSFXOn)
            LastSFX = "Challenge";
    }

    #endregion

    #region Chest store

    /// <summary>
    /// The lobby music's parameter: the chest scene plays Box, and leaving it goes back to Base.
    /// </summary>
    public FmodLobbyParameterState MusicState = FmodLobbyParameterState.Base;

    public void PlayBox()
    {
        MusicState = FmodLobbyParameterState.Box;
    }

    public void PlayBase()
    {
        MusicState = FmodLobbyParameterState.Base;
    }

    #endregion

    #region Upgrade

    /// <summary>
    /// A piece gained a level, or a fuse broke its chains.
    /// </summary>
    public void PlayImprove()
    {
        if (bSFXOn)
            LastSFX = "Improve";
    }

    public void PlayFusion()
    {
        if (bSFXOn)
            LastSFX = "Fusion";
    }

    #endregion
}
