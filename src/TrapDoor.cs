/*
 * Runs the one-time altar tap that ends a room, accepting a click only when there is no current
 * enemy, the boss is defeated and no transition is running. It then plays effects, clears dropped
 * elements, hides the minimap, stops camera input and shakes twice. At 4.75 seconds it hands
 * control to CombatGameController.CheckIsRoomBoss.
 */
using UnityEngine;

public class TrapDoor : MonoBehaviour
{
    /// <summary>
    /// Set on the first accepted click and never cleared here, so later clicks do nothing.
    /// </summary>
    bool once = false;

    bool Activated = false;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnMouseDown()
    {
        if (CombatGameController.instance._currentEnemy == null && CombatGameController.instance.BossDefeated && !once && !CombatGameController.instance.Transition)
        {
            if (OnboardingController.instance.BGW || Database.instance.dungeonModel.id == 1)
            {
                CombatGameController.instance.ResetAllTabs();
            }
			FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.AltarPurify);
            OnboardingController.instance.AdviceText.SetActive(false);
            AppController.instance._DropedElements.Clear();
            DungeonController.instance.ShowMiniMap(false);
            DungeonController.instance.camera.DeactiveInput();
            AppController.instance.ActivateShake(0.25f, 0.15f, 1f);
            CombatGameController.instance._UICController.ExecuteParticleCanvas("TapAltar");
            // Expects children 0, 1 and 2 to each carry a ParticleSystem.
            transform.GetChild(0).GetComponent<ParticleSystem>().gameObject.SetActive(false);
            transform.GetChild(1).GetComponent<ParticleSystem>().Play();
            transform.GetChild(2).GetComponent<ParticleSystem>().gameObject.SetActive(false);
            // Invoke calls these by method name, so renaming DelayShake or Delay breaks the timers
            // without a compile error.
            Invoke("DelayShake", 3f);
            Invoke("Delay", 4.75f);
            once = true;
        }
    }

    void DelayShake()
    {
        AppController.instance.ActivateShake(0.25f, 0.3f, 1f);
    }

    void Delay()
    {
        CombatGameController.instance.CheckIsRoomBoss();
    }

    public void CheckPress()
    {
        if (Activated)
        {
            transform.GetChild(2).GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Lights child 2 and marks the door so CheckPress can replay that effect.
    /// </summary>
    public void Activate()
    {
        transform.GetChild(2).GetComponent<ParticleSystem>().Play();
        if (OnboardingController.instance.BGW || Database.instance.dungeonModel.id == 1)
        {
            CombatGameController.instance.ActivateTapTutorial(5);
        }
        Activated = true;
    }
}
