using UnityEngine;

public class AbilityComboController : MonoBehaviour
{

    #region Variables
    public ParticleController PCC;
    #endregion

    #region Calls
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Function to see which ability recieves base damage 
    /// </summary>
    /// <param name="name">Temp ID of ability combo </param>
    /// <param name="ID">Ability combo ID</param>
    /// <param name="IDCharacter">Player ID</param>
    /// <returns></returns>
    public float ExecuteAbilityCombo(string name, int ID, int IDCharacter)
    {
        // Damage stays 0 for any ID other than 0 and for any name not listed, so callers get zero
        // damage rather than an error.
        float Damage = 0;
        if (ID == 0)
        {
            switch (name)
            {
                // The three normal combo directions deal identical base damage; only the Thunder
                // case passes an argument to getDMG.
                case "NormalComboCenter":
                    Damage = CombatGameController.instance._player.GetComponent<Player>().getDMG();
                    break;
                case "NormalComboUP":
                    Damage = CombatGameController.instance._player.GetComponent<Player>().getDMG();
                    break;
                case "NormalComboDOWN":
                    Damage = CombatGameController.instance._player.GetComponent<Player>().getDMG();
                    break;
                // Thunder calls the getDMG overload with 30, so it is the only combo here whose
                // damage differs from the plain base value.
                case "Thunder":
                    Damage = CombatGameController.instance._player.GetComponent<Player>().getDMG(30);
                    break;
                default:
                    break;
            }
        }

        return Damage;
    }
    #endregion
}
