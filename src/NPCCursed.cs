/*
 * Offers a random stat boost on a cursed-dungeon screen, then either calls SetStateDungeon(3) or
 * moves to the next cursed floor. Start picks the boost type from the player's current health
 * ratio and writes the offer text. The countdown text and the greyed-out home button are driven
 * from outside through SetTimeCountdown and TimeOut. LeaveCursed and NextCursed share one flag, so
 * only the first of them called on an instance has any effect. Only NextCursed stores the boost in
 * DataManager before asking the combat controller for the next floor.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class NPCCursed : MonoBehaviour
{

    /// <summary>
    /// Percentage shown in the offer text for every boost type except VIT; it is only displayed and
    /// is not passed to DataManager.
    /// </summary>
    private int quantityboost = 10;
    private TypeMagicMain _typeboost;
    /// <summary>
    /// Set by the first call to LeaveCursed or NextCursed; later presses of either button do
    /// nothing.
    /// </summary>
    private bool once; 

    [Header("Hud")]
    public TextMeshProUGUI _TextCountdown;
    public TextMeshProUGUI _TextBoost;
    public GameObject ButtonGoHome;


    void Start()
    {
        CheckTypeBoost();
        PrintTextTypeBoost();
    }

    void Update()
    {
        
    }

    private void CheckTypeBoost()
    {
        // Integer Random.Range excludes the upper bound, so this yields 1 to 8.
        int normalvalue = Random.Range(1, 9);
        float percentage = CombatGameController.instance._player.GetComponent<Character>().Stats.getCRRHP() / CombatGameController.instance._player.GetComponent<Character>().Stats.getVTGameplay();
        // When the ratio of getCRRHP to getVTGameplay is 0.25 or less, for example 20 against 100,
        // the random pick is replaced by enum value 1.
        if (percentage <= 0.25f)
        {
            normalvalue = 1;
        }
        _typeboost = (TypeMagicMain)normalvalue;
    }

    private void PrintTextTypeBoost()
    {
        _TextBoost.text = "Wait a moment...If you go deeper " + GetTextBoost() + ". You are near to beat your own mark";
    }

    private string GetTextBoost()
    {
        switch (_typeboost)
        {
            case TypeMagicMain.VIT:
                return "I restore your life";
            case TypeMagicMain.STR:
                return "I give you a " + quantityboost.ToString() + "% of strenght";
            case TypeMagicMain.DEF:
                return "I give you a " + quantityboost.ToString() + "% of defense";
            case TypeMagicMain.DX:
                return "I give you a " + quantityboost.ToString() + "% of dexterity";
            case TypeMagicMain.PR:
                return "I give you a " + quantityboost.ToString() + "% of precision";
            case TypeMagicMain.LCK:
                return "I give you a " + quantityboost.ToString() + "% of luck";
            case TypeMagicMain.PW:
                return "I give you a " + quantityboost.ToString() + "% of power";
            case TypeMagicMain.BLCK:
                return "I give you a " + quantityboost.ToString() + "% of block";
        }
        // Reached for any enum value without a case above.
        return "I give you something";
    }

    public void TimeOut()
    {
        // Swaps in button sprite 4 from the shared list, greys the first child's text and hides
        // the second child.
        ButtonGoHome.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
        ButtonGoHome.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        ButtonGoHome.transform.GetChild(1).gameObject.SetActive(false);
    }

    public void SetTimeCountdown(string time)
    {
        _TextCountdown.text = time;
    }


    public void LeaveCursed()
    {
        if (once == false)
        {
            once = true;
            CombatGameController.instance.SetStateDungeon(3);
        }
    }

    public void NextCursed()
    {
        if (once == false)
        {
            once = true;
            ApplyBoost();
            CombatGameController.instance.NextDungeonCursed();
        }        
    }

    private void ApplyBoost()
    {
        // Only the flag and the type are stored; the percentage itself is not passed on.
        DataManager.instance.BoosActive = true;
        DataManager.instance.TypeBoost = _typeboost;
    }



}
