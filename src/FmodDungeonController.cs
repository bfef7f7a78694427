using UnityEngine;

/// <summary>
/// The dungeon scene's sound: keeps which dungeon music and effects play; the sound device is not here.
/// </summary>
public class FmodDungeonController : MonoBehaviour
{
    public static FmodDungeonController instance;

    void Awake()
    {
        instance = this;
        // The switches the settings saved (SettingsController: 1 on, 0 off; on when never saved).
        bMusicOn = PlayerPrefs.GetInt("bis_music_on", 1) == 1;
        bSFXOn = PlayerPrefs.GetInt("bis_sfx_on", 1) == 1;
    }

    #region Settings

    /// <summary>
    /// The settings' music and effects switches.
    /// </summary>
    public bool bMusicOn = true;
    public bool bSFXOn = true;

    public void TooggleMusic(bool bis_on)
    {
        bMusicOn = bis_on;
    }

    public void ToggleSFX(bool bis_on)
    {
        bSFXOn = bis_on;
    }

    #endregion

    #region Music and effects

    /// <summary>
    /// The dungeon music playing, whether it is paused, and the last effect played (NONE once a
    /// looping effect is stopped).
    /// </summary>
    public FmodDungeonParameterState Music = FmodDungeonParameterState.explore;
    public bool Paused;
    public FmodSFXDungeonEmitterType LastSFX = FmodSFXDungeonEmitterType.NONE;
    public bool LowLife;

    public void PlaySFX(FmodSFXDungeonEmitterType sfx)
    {
        if (bSFXOn && sfx != FmodSFXDungeonEmitterType.NONE)
            LastSFX = sfx;
    }

    public void StopSFX(FmodSFXDungeonEmitterType sfx)
    {
        if (LastSFX == sfx)
            LastSFX = FmodSFXDungeonEmitterType.NONE;
    }

    /// <summary>
    /// The player's hurt sound, in its low-life variant at 60% of life or less.
    /// </summary>
    public void PlayPlayerRecevingDamageSFX(FmodSFXDungeonEmitterType sfx, bool lowLife)
    {
        LowLife = lowLife;
        PlaySFX(sfx);
    }

    public void PlayExplore() { Music = FmodDungeonParameterState.explore; }
    public void PlayBoss() { Music = FmodDungeonParameterState.boss_normal; }
    public void PlayVictory() { Music = FmodDungeonParameterState.victory_normal; }
    public void PlayDie() { Music = FmodDungeonParameterState.die; }
    public void PlaySilence() { Music = FmodDungeonParameterState.silence; }
    public void PlayDungeonChest() { Music = FmodDungeonParameterState.dungeon_chest; }

    public void PlayPause(bool pause)
    {
        Paused = pause;
    }

    #endregion
}
