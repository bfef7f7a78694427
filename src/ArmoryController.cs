/*
 * Dresses the armory avatar through the EquipController (EC) when the scene starts. Outside the
 * StartGame onboarding state it equips the player's saved elements and then dresses a PlayerBot
 * found in the scene. In StartGame it overwrites the player's first six elements with a fixed set
 * and equips those instead. Both player paths read AppController.instance._Elements, equip only
 * slots 0–4 that are flagged _Equipped, and finish with EC.EquipWeapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmoryController : MonoBehaviour
{
    public EquipController EC;

    void Awake()
    {

    }

    void Start()
    {
      
        // Bots are only dressed outside StartGame; the onboarding branch never calls InitBots.
        if (OnboardingController.instance.OBState != OnBoardingState.StartGame)
        {
            Equipment(); InitBots();
        }
        else
        {
            InitOnboardingSensei();

        }

        
    }

    private void InitOnboardingSensei()
    {
        // These writes go into AppController's shared element array, so the fixed set stays in
        // place after this scene.
        for(int i = 0; i < 6; i++)
        { 
            AppController.instance._Elements[i].SET = 5;
            AppController.instance._Elements[i]._Equipped= true;
        }

        // In each slot, IDResources starts with the same number as IDObject, for example "30_2"
        // with 30.
        AppController.instance._Elements[0].IDResources = "30_2";
        AppController.instance._Elements[0].IDObject = 30;
        AppController.instance._Elements[1].IDResources = "29_2";
        AppController.instance._Elements[1].IDObject = 29;
        AppController.instance._Elements[2].IDResources = "31_2";
        AppController.instance._Elements[2].IDObject = 31;
        AppController.instance._Elements[3].IDResources = "32_2";
        AppController.instance._Elements[3].IDObject = 32;
        AppController.instance._Elements[4].IDResources = "33_2";
        AppController.instance._Elements[4].IDObject = 33;
        AppController.instance._Elements[5].IDResources = "22_3";
        AppController.instance._Elements[5].IDObject = 22;

        EquipmentOnboarding();
    }

    public void Equipment()
    {
        // Only slots 0–4 go through the armour calls; the weapon is handled after the loop by
        // EquipWeapon.
        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped == true)
            {
                // This path takes the slot from the element's own GetTypeID and GetElementType.
                // EquipmentOnboarding uses the loop index and the EquipType name for that index
                // instead, so here the element's type decides where it is placed.
                EC.EquipElement(AppController.instance._Elements[i].GetTypeID(), AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                EC.ChangeMaterialArmour(i, AppController.instance._Elements[i].GetElementType(), AppController.instance._Elements[i].IDResources, AppController.instance._Elements[i].SET);
            }
        }


        EC.EquipWeapon();
    }

    public void EquipmentOnboarding()
    {
        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped == true)
            {
                EC.EquipElement(i, AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                EC.ChangeMaterialArmour(i, ((EquipType)i).ToString(), AppController.instance._Elements[i].IDResources, AppController.instance._Elements[i].SET);
            }
        }

        EC.EquipWeapon();
    }

    public void InitBots()
    {
        // FindObjectOfType returns the first active PlayerBot, or null. With no bot, nothing is
        // changed.
        PlayerBot bot = (PlayerBot)FindObjectOfType(typeof(PlayerBot));
        if (bot != null)
        {
            // The bot's avatar, weapon, sheath and hair are copied into EC before the bot equip
            // calls below run on it.
            EC.avatar = bot.transform.GetComponent<PlayerBot>().avatar;
            EC.Weapon = bot.transform.GetComponent<PlayerBot>().Weapon;
            EC.Sheath = bot.transform.GetComponent<PlayerBot>().Sheath;
            EC.Hair = bot.transform.GetComponent<PlayerBot>().Hair;
            for (int i = 0; i < 5; i++)
            {

                if (bot.transform.GetComponent<PlayerBot>().Elements[i]._Equipped == true)
                {
                    EC.EquipElementBot(i, bot.transform.GetComponent<PlayerBot>().Elements[i].IDObject, bot.transform.GetComponent<PlayerBot>().Elements[i].SET);
                    EC.ChangeMaterialArmourBot(i, ((EquipType)i).ToString(), bot.transform.GetComponent<PlayerBot>().Elements[i].IDResources, bot.transform.GetComponent<PlayerBot>().Elements[i].SET);
                }
            }

            // The bot's slot 5 IDResources is what selects its weapon.
            EC.EquipWeaponBot(bot.transform.GetComponent<PlayerBot>().Elements[5].IDResources);

        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
