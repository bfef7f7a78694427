/*
 * Animates the experience bar on the end screen. InitBar reads the experience gained, then
 * SetBarExp captures the level and progress from before the gain. It applies the gain to PlayerExp
 * to learn the target level and starts FixedUpdate. FixedUpdate adds Speed per second to a
 * counter, rolls over into the next level each time the threshold is reached, and finally shows
 * the continue and retry buttons. The defeat path only draws the current progress, without
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerBarExperience : MonoBehaviour
{
    [Header("Experience Variables")]
    private int LVLActual = 0;
    private int LVLObjective = 0;
    private int CURREXP = 0;
    private int EXP;
    private int Speed = 0;
    /// <summary>
    /// Experience added so far within the current level; reset to 0 at each level-up.
    /// </summary>
    private float EXPCounter = 0;
    private int EXPNextLVL = 0;
    /// <summary>
    /// Target length of the whole animation in seconds, used to derive Speed.
    /// </summary>
    private int Seconds = 3;
    public Image _ExpBarFinishOld;
    public Image _ExpBarFinishNew;

    [Header("General")]
    public TextMeshProUGUI LVLFinish;    
    public GameObject ButtonContinue;
    public GameObject RetryButton;
    public TextMeshProUGUI EXPUPText;
    public TextMeshProUGUI EXPActual;
    private bool StopUpdateBar = true;

    // Use this for initialization
    void Start ()
    {
		
	}

    // Update is called once per frame
    void FixedUpdate()
    {
        if (StopUpdateBar == false)
        {
            UpdateExperienceBar();
        }
    }

    private void UpdateExperienceBar()
    {
        // Example: EXP 300 gives Speed 100, so with a 0.02 s fixed step the counter grows by 2 per
        // call.
        EXPCounter = EXPCounter + Time.fixedDeltaTime * Speed;
        // Capped both at the remaining gain and at what is left of this level, so one step never
        // crosses a level boundary.
        if (EXPCounter > EXP)
        {
            EXPCounter = EXP;
        }else if (EXPCounter > (EXPNextLVL - CURREXP))
        {
            EXPCounter = (EXPNextLVL - CURREXP);
        }
        _ExpBarFinishNew.fillAmount = (EXPCounter + CURREXP) / EXPNextLVL;
        EXPActual.text = ((int)EXPCounter + CURREXP).ToString() + "/" + EXPNextLVL.ToString();

        // Example: CURREXP 80, threshold 100 and EXP 50. The counter stops at 20 and the bar
        // fills, then EXP drops to 30 and the next level starts from 0.
        if ((EXPCounter + CURREXP) >= EXPNextLVL)
        {
            _ExpBarFinishOld.fillAmount = 0;
            _ExpBarFinishNew.fillAmount = 0;
            EXP = EXP - (EXPNextLVL - CURREXP);
            EXPCounter = 0;            
            CURREXP = 0;
            LVLActual = LVLActual + 1;
            // The level label changes half a second later, while the bar restarts at once.
            Invoke("CoolDownLVLUP", 0.5f);            
            EXPNextLVL = DataManager.instance.PlayerExp.CalculateNextLevelExp(LVLActual);
        }
        // Stops only when the gain is spent and the level reached equals the level PlayerExp
        // computed; otherwise it keeps running.
        if (EXPCounter >= EXP)
        {
            if (LVLActual == LVLObjective)
            {
                ButtonContinue.SetActive(true);
                RetryButton.SetActive(true);
                StopUpdateBar = true;
            }
        }
    }

    private void CoolDownLVLUP()
    {
        LVLFinish.text = LVLActual.ToString();
    }

    public void InitBar(bool victory)
    {
        EXP = CombatGameController.instance.GetTotalExperienceDungeon();
        if (victory == true)
        {
            SetBarExp();
        }
        else
        {
            SetBarExpNoLEVEL();
        }
        
    }
    public void InitBar()
    {
        // Auto-run path: takes the reward stored in _TempAutoData, truncated to int.
        EXP = (int)DataManager.instance._TempAutoData.reward_experience;
        SetBarExp();
    }

    private void SetBarExp()
    {
        ButtonContinue.SetActive(false);
        RetryButton.SetActive(false);
        EXPCounter = 0f;
        LVLActual = DataManager.instance.PlayerExp.LVL;
        LVLFinish.text = LVLActual.ToString();
        // During BGW onboarding the shown level and progress text are replaced by fixed values.
        if (OnboardingController.instance.BGW == true)
        {
            LVLFinish.text = "26";
        }

        // Read before CheckUPLevel applies the gain, so the animation starts from the old progress
        // while LVLObjective holds the level after it.
        CURREXP = DataManager.instance.PlayerExp.CURREXP;
        DataManager.instance.PlayerExp.CheckUPLevel(EXP);
        LVLObjective = DataManager.instance.PlayerExp.LVL;
        EXPNextLVL = DataManager.instance.PlayerExp.CalculateNextLevelExp(LVLActual);

        _ExpBarFinishNew.fillAmount = (float)CURREXP / (float)EXPNextLVL;
        _ExpBarFinishOld.fillAmount = (float)CURREXP / (float)EXPNextLVL;
        
        // Integer division, kept at least 1 so a gain under 3 still moves the bar.
        Speed = Mathf.Max(1, EXP / Seconds);
        // With zero gain or from level 100 up there is no animation, and the buttons are shown at
        // once.
        if (EXP > 0 && LVLActual < 100)
        {            
            StopUpdateBar = false;
        }
        else
        {
            ButtonContinue.SetActive(true);
            RetryButton.SetActive(true);            
        }
        EXPUPText.text = "+ " + EXP.ToString() + " EXP";
        EXPActual.text = CURREXP.ToString() + "/" + EXPNextLVL.ToString();
        if (OnboardingController.instance.BGW == true)
        {
            EXPActual.text = "0/1521";
        }
    }
    private void SetBarExpNoLEVEL()
    {
        // Reads level and progress from the player in combat instead of PlayerExp, and leaves the
        // buttons and animation state unchanged.
        LVLActual = CombatGameController.instance._player.GetComponent<Character>().Stats.GetLVL();
        LVLFinish.text = LVLActual.ToString();

        CURREXP = CombatGameController.instance._player.GetComponent<Character>().Stats._CURREXPLEVEL;
        EXPNextLVL = DataManager.instance.PlayerExp.CalculateNextLevelExp(LVLActual);

        _ExpBarFinishNew.fillAmount = (float)CURREXP / (float)EXPNextLVL;
        _ExpBarFinishOld.fillAmount = (float)CURREXP / (float)EXPNextLVL;
    }
}
