/*
 * Holds button handlers for the social screen. Three show a priority 0 info popup about a feature
 * marked coming soon, and five open fixed external pages through Application.OpenURL.
 */
using UnityEngine;

public class SocialScreenController : MonoBehaviour
{
    // --- Colosseum Battle ---
    public void InfoArenaBattle()
    {
        // Uses the same InfoPopUp type and priority 0 as the settings messages, so all of them
        // queue alike.
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "Challenge other players characters and reach the top in de PVP system (coming soon)", 0);
    }


    // --- Guild ---
    public void InfoGuildSystem()
    {
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "Invite your friends and allies to create a guild (coming soon)", 0);
    }


    // --- Raid Battles ---
    public void InfoRaidBattles()
    {
        PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "Gather forces with your friends and overcome great PVE challenges in the cooperative mode (coming soon)", 0);
    }


    // --- Social URL ---
    public void OpenDiscord()
    {
        // The address is passed as a fixed string, and nothing is returned or awaited.
        Application.OpenURL("https://discord.gg/EXAMPLE_INVITE");
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplegame/");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/examplegame");
    }

    public void OpenYoutube()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }

    public void OpenInstagram()
    {
        Application.OpenURL("https://www.instagram.com/examplegame/");
    }
}
