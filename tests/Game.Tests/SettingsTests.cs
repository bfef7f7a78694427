/*
 * Uses the lobby's settings screen to check redeem codes against the server, and the music and
 * sound toggles that PlayerPrefs keeps across a new start and into the dungeon scene. PopUpSays
 * searches the popup controller's list for an exact text.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SettingsTests : TestGame
{
    static SettingsController OpenSettings()
    {
        Program.Tap("SettingsButton");
        Engine.Frames(2);
        // Two frames let the settings panel open before its controller is looked up.
        return UnityEngine.Object.FindObjectOfType<SettingsController>();
    }

    static bool PopUpSays(string text) => PopUpController.instance.PopUpList.Exists(p => p.Text == text);

    [Fact]
    public void Redeeming_a_code_adds_its_rewards_the_first_time_and_reports_it_used_the_second()
    {
        StartLobby();
        SettingsController settings = OpenSettings();
        settings.RedeemCode();
        InsertTextPopupController popup = PermanentCanvasController.instance.InsertTextPopupScreen.GetComponent<InsertTextPopupController>();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Redeem Code", popup.titleText.text);
        // The old model is kept because the wait below compares by reference: the reply replaces
        // loginModel with another object.
        LoginModel before = DataManager.instance.loginModel;

        popup.inputField.text = "WELCOME";
        popup.OK();
        Assert.True(Engine.RunUntil(() => DataManager.instance.loginModel != before, 300));

        LoginModel after = DataManager.instance.loginModel;
        // WELCOME grants 1000 mons, 50 magatamas, 100 essence and one piece.
        Assert.Equal(before.mons + 1000, after.mons);
        Assert.Equal(before.magatamas + 50, after.magatamas);
        Assert.Equal(before.essence + 100, after.essence);
        Assert.Equal(before.inventory_equipment.Count + 1, after.inventory_equipment.Count);
        // The client's inventory list is rebuilt to match the new model's count.
        Assert.Equal(after.inventory_equipment.Count, AppController.instance._Inventory.Count);
        // The lobby's mons text, picked by the LobbyText index, shows the new total.
        Assert.Equal(after.mons.ToString(), CanvasLobbyController.instance.LobbyTexts[(int)LobbyText.Mons].text);
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(PermanentCanvasController.instance.RewardScreenGO.activeSelf);

        settings.RedeemCode();
        popup.inputField.text = "WELCOME";
        popup.OK();
        // A second use brings an error popup, leaves the magatamas as they were and clears the
        // input.
        Assert.True(Engine.RunUntil(() => PopUpSays("This code has been used previously"), 300));
        Assert.Equal(after.magatamas, DataManager.instance.loginModel.magatamas);
        Assert.Equal("", popup.inputField.text);

        // The popup is used again with a code the server does not know, which gives another
        // message.
        popup.inputField.text = "NOSUCHCODE";
        popup.OK();
        Assert.True(Engine.RunUntil(() => PopUpSays("This code is invalid or has expired"), 300));
    }

    [Fact]
    public void The_sound_toggles_persist_through_PlayerPrefs()
    {
        StartLobby();
        SettingsController settings = OpenSettings();
        Assert.True(AppController.instance.bIsMusicOn);

        settings.ToggleMusic();
        settings.ToggleSFX();
        Assert.False(FmodLobbyController.instance.bMusicOn);
        Assert.False(FmodLobbyController.instance.bSFXOn);
        // The default of 1 means that a 0 proves the key was written.
        Assert.Equal(0, PlayerPrefs.GetInt("bis_music_on", 1));

        // A new start reads them back: the sound at once, the settings when they open.
        StartLobby();
        // After a new start the music is already off, before settings is opened.
        Assert.False(FmodLobbyController.instance.bMusicOn);
        settings = OpenSettings();
        Assert.False(AppController.instance.bIsMusicOn);
        Assert.False(AppController.instance.bIsSFXOn);
        // The music button's label reads "No" once the saved value is loaded.
        Assert.Equal("No", settings.MusicButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);

        settings.ToggleMusic();
        // The default of 0 means that a 1 proves the toggle was saved again.
        Assert.Equal(1, PlayerPrefs.GetInt("bis_music_on", 0));
        Program.Tap("CloseSettingsButton");
        Assert.False(settings.gameObject.activeSelf);

        // The dungeon's sound (the dojo's scene) starts with them too.
        UnityEngine.Object.FindObjectOfType<DemoLoading>().LoadDungeon(5);
        Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Dojo", 60));
        // The Dojo scene's sound controller starts with music on and sound effects off, as saved.
        Assert.True(FmodDungeonController.instance.bMusicOn);
        Assert.False(FmodDungeonController.instance.bSFXOn);
    }
}
