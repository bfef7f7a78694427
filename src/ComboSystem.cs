using UnityEngine;

/// <summary>
/// The combo window (witch time): for a few seconds the enemy is slowed and each swipe is a combo
/// strike whose damage adds up; when the time is over the combo ends and, once its finishing
/// animation is done, the whole damage lands on the enemy at once.
/// </summary>
public class ComboSystem : MonoBehaviour
{
    bool Active;
    float TimeTotal;
    float TimeLeft;
    float Damage;

    public void InitCombo(float time)
    {
        Active = true;
        TimeTotal = time;
        TimeLeft = time;
        Damage = 0;
        CombatGameController.instance.setDmgCombo(true);
        CombatGameController.instance.setCantAttack(true);
        CombatGameController.instance._UICController.InitFullCounter();
    }

    void Update()
    {
        if (!Active)
        {
            return;
        }
        TimeLeft -= Time.deltaTime;
        CombatGameController.instance._UICController.UpdateCooldownCombo(TimeTotal, TimeLeft);
        if (TimeLeft <= 0)
        {
            Active = false;
            CombatGameController.instance._UICController.EndTimeFC();
            CombatGameController.instance._player.GetComponent<Player>().EndCombo();
        }
    }

    /// <summary>
    /// A strike of the combo at a height (0 high, 1 center, 2 low); its damage is kept for the end.
    /// </summary>
    public void ComboAttack(int height)
    {
        if (!Active)
        {
            return;
        }
        Player player = CombatGameController.instance._player.GetComponent<Player>();
        player.StartAnimCombo(height == 0 ? 3 : height == 2 ? 4 : 1);
        Damage += player.ApplyDMGCombo(false, 0);
        CombatGameController.instance.SlashRender();
    }

    /// <summary>
    /// The finishing animation is over: the combo's damage lands and the fight goes on.
    /// </summary>
    public void StartCooldownCombo()
    {
        CombatGameController.instance.setDmgCombo(false);
        CombatGameController.instance.isInPost = false;
        CombatGameController.instance.ActivatePostProcessing(false);
        GameObject enemy = CombatGameController.instance._currentEnemy;
        if (enemy != null)
        {
            CombatGameController.instance._player.GetComponent<Player>().ApplyDMGCombo(true, Damage);
            enemy.GetComponent<Enemy>().EndComboEffect();
        }
        Damage = 0;
    }
}
