using UnityEngine;
using UnityEngine.UI;

public class Tengu : Enemy {

    void Start()
    {
        base.Start();
    }
    void Update()
    {
        // The base Enemy update runs in every onboarding state except StartGame.
        if(OnboardingController.instance.OBState!=OnBoardingState.StartGame)
        {
            base.Update();
        }

    }
    public void OnboardingAttack()
    {
        GetComponent<Animator>().SetBool("isAttacking",true);
    }
}
