/*
 * Drives the settings panel. It shows the user id and keeps the music and sound-effect switches in
 * step with PlayerPrefs and the audio controllers. It also opens external pages and mail, logs
 * out, and opens the username and redeem-code text popups. Start subscribes four named
 * EventManager events whose callbacks handle those popups' outcomes, and OnEnable reruns Init so
 * the panel reflects saved settings each time it appears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class SettingsController : MonoBehaviour
{
    [Header("Buttons")]
    [SerializeField] public Button IdUserButton;
    [SerializeField] public Button MusicButton;
    [SerializeField] public Button SFXButton;
    [Header("Sprites Yes or No")]
    [SerializeField] public Sprite YesSprite;
    [SerializeField] public Sprite NoSprite;

    [Header("OkEvents")]
    public UnityAction ChangeUsernameEvent;
    public UnityAction RedeemCodeOKEvent;
    public UnityAction RedeemCodeUsedEvent;
    public UnityAction RedeemCodeNoExistExpiredEvent;


    void Start()
    {
        // Each handler is kept in its field after being passed to EventManager.StartListening
        // under its event name.
        ChangeUsernameEvent = new UnityAction(ChangeUsernameCallback);
        EventManager.StartListening("ChangeUsername", ChangeUsernameEvent);
        RedeemCodeOKEvent = new UnityAction(RedeemCodeOKCallback);
        EventManager.StartListening("RedeemCodeOK", RedeemCodeOKEvent);
        RedeemCodeUsedEvent = new UnityAction(RedeemCodeUsedCallback);
        EventManager.StartListening("RedeemCodeUsed", RedeemCodeUsedEvent);
        RedeemCodeNoExistExpiredEvent = new UnityAction(RedeemCodeNoExistExpiredCallback);
        EventManager.StartListening("RedeemCodeNoExistExpired", RedeemCodeNoExistExpiredEvent);
    }

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        // Id button
        IdUserButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty + DataManager.instance.loginModel.id_user;

        // Music, SFX button
        AppController.instance.bIsMusicOn = LoadPrefMusic();
        // Saved values overwrite whatever the AppController flags held before the sprites, labels
        // and the dungeon audio controller, when one exists, are updated.
        AppController.instance.bIsSFXOn = LoadPrefSFX();
        MusicButton.GetComponent<Image>().sprite = AppController.instance.bIsMusicOn ? YesSprite : NoSprite;
        MusicButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = AppController.instance.bIsMusicOn ? "Yes" : "No";
        SFXButton.GetComponent<Image>().sprite = AppController.instance.bIsSFXOn ? YesSprite : NoSprite;
        SFXButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = AppController.instance.bIsSFXOn ? "Yes" : "No";

        if (FmodDungeonController.instance != null)
        {
            FmodDungeonController.instance.ToggleSFX(AppController.instance.bIsSFXOn);
            FmodDungeonController.instance.TooggleMusic(AppController.instance.bIsMusicOn);
        }
    }

    // ------ Persistance Music - SFX ---

    bool LoadPrefMusic()
    {
        if (PlayerPrefs.HasKey("bis_music_on"))
        {
            // With no saved key music defaults to on; a stored 1 means on and any other number
            // off.
            return (1 == PlayerPrefs.GetInt("bis_music_on"));
        }
        return true;
    }

    bool LoadPrefSFX()
    {
        if (PlayerPrefs.HasKey("bis_sfx_on"))
        {
            // Same rule as music: a missing key means on, and only 1 means on.
            return (1 == PlayerPrefs.GetInt("bis_sfx_on"));
        }
        return true;
    }

    void SavePrefMusic(bool bis_on)
    {
        // Stored as 1 or 0 so the loaders' 1 check reads it back.
        int bis_on_int = bis_on ? 1 : 0;
        PlayerPrefs.SetInt("bis_music_on", bis_on_int);
    }

    void SavePrefSFX(bool bis_on)
    {
        int bis_on_int = bis_on ? 1 : 0;
        PlayerPrefs.SetInt("bis_sfx_on", bis_on_int);
    }

    // ------ Setting Music and SFX ---------------
    public void ToggleMusic()
    {
        // Flips the shared flag, updates sprite and label, saves at once, and tells each audio
        // controller that exists, so the choice also survives a restart through PlayerPrefs.
        AppController.instance.bIsMusicOn = !AppController.instance.bIsMusicOn;
        MusicButton.GetComponent<Image>().sprite = AppController.instance.bIsMusicOn ? YesSprite : NoSprite;
        MusicButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = AppController.instance.bIsMusicOn ? "Yes" : "No";
        SavePrefMusic(AppController.instance.bIsMusicOn);
        if (FmodDungeonController.instance != null)
        {
            FmodDungeonController.instance.TooggleMusic(AppController.instance.bIsMusicOn);
        }
        if (FmodLobbyController.instance != null)
        {
            FmodLobbyController.instance.ToggleMusic(AppController.instance.bIsMusicOn);
        }
    }
    public void ToggleSFX()
    {
        // Mirrors ToggleMusic for sound effects.
        AppController.instance.bIsSFXOn = !AppController.instance.bIsSFXOn;
        SFXButton.GetComponent<Image>().sprite = AppController.instance.bIsSFXOn ? YesSprite : NoSprite;
        SFXButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = AppController.instance.bIsSFXOn ? "Yes" : "No";
        SavePrefSFX(AppController.instance.bIsSFXOn);
        if (FmodDungeonController.instance != null)
        {
            FmodDungeonController.instance.ToggleSFX(AppController.instance.bIsSFXOn);
        }
        if (FmodLobbyController.instance != null)
        {
            FmodLobbyController.instance.ToggleSFX(AppController.instance.bIsSFXOn);
        }
    }

    // ------- URL Buttons ---
    public void OpenTermsURL()
    {
        Application.OpenURL("http://privalix.example/termcond.html");
    }

    public void OpenPrivacyURL()
    {
        Application.OpenURL("http://privalix.example/privacy.html");
    }

    public void Contact()
    {
        string email = "info@privalix.example";
        string subject = EscapeURL("Demon Blade Game Contact");
        Application.OpenURL("mailto:" + email + "?subject=" + subject);
    }

    public void CopyClipBoardIdUser()
    {
        GUIUtility.systemCopyBuffer = string.Empty + DataManager.instance.loginModel.id_user;
    }


    string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    // ------ Logout ---
    public void Logout()
    {
        // Clears the game-started flag and the saved login type before the Login scene loads
        // asynchronously.
        AppController.instance.InitGame = false;
        PlayerPrefs.DeleteKey("type_login");
        SceneManager.LoadSceneAsync("Login");
    }

    // ------ Username -------
    public void ChangeUsername()
    {
        // Both popups use the same screen in different modes; their results come back through the
        // events registered in Start.
        PermanentCanvasController.instance.ShowInsertTextPopupScreen(InsertTextPopupType.CHANGE_USERNAME);
    }

    // ------ Redeem Code --
    public void RedeemCode()
    {
        PermanentCanvasController.instance.ShowInsertTextPopupScreen(InsertTextPopupType.REDEEM_CODE);
    }

    void ChangeUsernameCallback()
    {
        PermanentCanvasController.instance.CloseInsertTextPopupScreen();
        CanvasLobbyController.instance.FillLobbyText();
        // A rename closes the popup, refreshes the lobby texts and confirms with a priority 0 info
        // popup.
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "Username updated", 0);
    }

    void RedeemCodeOKCallback()
    {
        PermanentCanvasController.instance.CloseInsertTextPopupScreen();
        // A valid code closes the popup and hands over to PermanentCanvasController.Code.
        PermanentCanvasController.instance.Code();
    }

    void RedeemCodeUsedCallback()
    {
        // A used code only empties the input, leaving the popup open for another try.
        PermanentCanvasController.instance.InsertTextPopupScreen.GetComponent<InsertTextPopupController>().ClearInputField();
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "This code has been used previously", 0);
    }

    void RedeemCodeNoExistExpiredCallback()
    {
        // Same handling as a used code, with its own message.
        PermanentCanvasController.instance.InsertTextPopupScreen.GetComponent<InsertTextPopupController>().ClearInputField();
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "This code is invalid or has expired", 0);
    }
}
