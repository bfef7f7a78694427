/*
 * Applies a named healing effect to a character in combat. AbilityExecute matches the name, heals
 * the character's stats by the value, switches the low-life background feedback in the combat UI
 * on or off, paints the healed amount, and plays the potion particle.
 */
using UnityEngine;

[System.Serializable]
public class Ability {

    void Start() {
    }

    void Update() {
    }

    public void AbilityExecute(string name, Character _ch, int value) {
        // The match is an exact, case-sensitive string comparison. Any name other than the two
        // cases below falls to default and changes nothing.
        switch (name) {
            case "Potion":
                CureObject(_ch,value);
                CombatGameController.instance.PC.ExecuteParticle("Potion");
                break;
            case "AddLife":
                AddLife(_ch, value);
                CombatGameController.instance.PC.ExecuteParticle("Potion");
                break;
            default:
                break;
        }
    }

    void CureObject(Character _ch,int value) {
        _ch.Stats.Cure(value);
        // The check runs after Cure, so the fade feedback reflects life after healing. It is
        // switched off when GetGoodLife reports true and on otherwise.
        if (_ch.Stats.GetGoodLife()) {
            CombatGameController.instance._UICController.ActivateFadeLife(false);
        } else {
            CombatGameController.instance._UICController.ActivateFadeLife(true);
        }
        _ch.PaintDamage(value,false);
    }

    void AddLife(Character _ch, int value) {
        _ch.Stats.Cure(value);
        if (_ch.Stats.GetGoodLife()) {
            CombatGameController.instance._UICController.ActivateFadeLife(false);
        } else {
            CombatGameController.instance._UICController.ActivateFadeLife(true);
        }
        _ch.PaintDamage(value, false);
    }
}
