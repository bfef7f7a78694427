using UnityEngine;
using UnityEngine.UI;

public class Tengu : Enemy {

    void Start()
    {
        base.Start();
    }
    void Update()
    {
        // The base Enemy update runs in every onboarding state except Step_01.
        if(OnboardingController.instance.OBState!=OnboardingController.OnboardingState.Step_01)
        {
            base.Update();
        }

    }
    public void OnboardingAttack()
    {
        GetComponent<Animator>().SetBool("isAttacking",true);
    }
}
