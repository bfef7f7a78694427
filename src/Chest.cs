/*
 * Dungeon chest the player taps to open. When it spawns it disables dungeon camera input, and
 * during the NavigationDungeon onboarding step it shows tap tutorial 7. The first tap plays
 * sounds, a canvas effect and a shake, blocks UI input and starts the Open animation. One second
 * later DropElements asks the combat controller for loot chosen by the chest type and schedules
 * the chest's removal. The Activate flag makes every later tap do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class Chest : MonoBehaviour {

    protected bool Activate = false;
    public ChestType _ChestType;

    public void Start()
    {
        DungeonController.instance.camera.DeactiveInput();
        if(OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.ActivateTapTutorial(7);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    void OnMouseDown()
    {
      ActivateChest();
        
    }

    public void DropElements()
    {
        // A chest type outside these four drops nothing but is still destroyed afterwards.
        if (_ChestType == ChestType.POTION)
        {
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.COINS_AND_POTION);
        }
        else if ( _ChestType == ChestType.ITEM)
        {
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.EQUIPMENTCHEST);
        }
        else if( _ChestType == ChestType.ESSENCE)
        {
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.ESSENCEONLY);
        }
        else if(_ChestType == ChestType.COINS)
        {
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.COINSONLY);
        }
        // The protected Destroy wrapper is invoked by name, so the GameObject goes 5 s after the
        // drop, which is 6 s after the tap.
        Invoke("Destroy", 5);
        // During the navigation onboarding step, opening the chest also clears the tutorial tabs,
        // hides the advice text and calls ServerController.GetKatana.
        if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.ResetAllTabs();
            OnboardingController.instance.AdviceText.SetActive(false);
            ServerController.instance.GetKatana();
           
        }
    }

    protected virtual void ActivateChest()
    {
        if (!Activate)
        {
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.DungeonChestTap);
            FmodDungeonController.instance.PlayDungeonChest();
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.DungeonChestOpen);
            CombatGameController.instance._UICController.ExecuteParticleCanvas("TapChest");
            AppController.instance.ActivateShake(0.25f, 0.075f, 0.5f);
            Activate = true;
            // UI input switched off here is not turned back on anywhere in this class.
            CombatGameController.instance.UIDectector.EnableInputFunction(false);
            GetComponent<Animator>().SetBool("Open", true);
            Invoke("DropElements", 1f);
        }
    }

    public void StopAnimation()
    {
        // A speed of 0 freezes the Animator on its current frame, so the chest holds whatever pose
        // it has reached.
        GetComponent<Animator>().speed = 0;
    }

    void AddMoney()
    {
        DungeonCombatController.instance.AddMoney();
    }

    protected void Destroy()
    {
        Destroy(this.gameObject);
    }
}
