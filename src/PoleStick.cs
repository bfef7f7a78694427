/*
 * PoleStick is a training dummy built from stacked cylinder parts. It switches battle input on in
 * Start and turns it off again in a delayed teardown. Each slash type knocks off a number of parts
 * with physics and subtracts from a life of 6. The dojo controller is told about every slash. The
 * dummy is removed when the dojo reports the basic lesson finished, or respawned when its life
 * runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class PoleStick : Enemy {
        public GameObject[] CilinderParts;
        private int positionCilinder;
        private int Life = 6;

        void Start() {
            CombatGameController.instance.UIDectector.EnableInputFunction(true);
            DungeonController.instance.CheckCooldownAttackBar(true);
            CombatGameController.instance.SetIsinBattle(true);
            CombatGameController.instance.UIDectector.SetTrueEnableTouch();
            _target = CombatGameController.instance._player;
            this.Stats.StartLevelEnemy(1);
        }

        /// <summary>
        /// Type 0 removes 1 part and 1 life, type 1 removes 2 parts and 2 life, and type 2 removes
        /// 3 parts and 3 life. Near the end, fewer parts are removed so the count does not exceed
        /// what is left. Trace: life 6, type 2 removes 3 parts, leaving 3; type 1 removes 2,
        /// leaving 1; type 0 removes the last part, leaving 0, so the dummy respawns.
        /// </summary>
        protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc) {
            CombatGameController.instance.PC.ExecuteParticleEnemy(type);
            if (type == 0) {
                DestroyPart(1, 1);
                Life--;
            } else if (type == 1) {
                if (Life < 2) {
                    DestroyPart(1, 1.425f);
                } else {
                    DestroyPart(2, 1.425f);
                }
                Life -= 2;
            } else if (type == 2) {
                if (Life == 2) {
                    DestroyPart(2, 1.75f);
                } else if (Life == 1) {
                    DestroyPart(1, 1.75f);
                } else {
                    DestroyPart(3, 1.75f);
                }
                Life -= 3;
            }
            DojoController.instance.AddSlashPoleStick(type);
            // A finished lesson removes the dummy without respawning, and this check runs before
            // the life check.
            if (DojoController.instance.GetFinishBasic()) {
                this.DestroyFinalObject();
                return;
            } else {
                if (Life <= 0) {
                    DojoController.instance.RespawnPoleStick();
                    this.DestroyFinalObject();
                } 
            }
        }

        private void DestroyFinalObject() {
            StartCoroutine(CooldownFinal());
        }
        
        private IEnumerator CooldownFinal() {
            yield return new WaitForSeconds(1.5f);
            DungeonController.instance.CheckCooldownAttackBar(false);
            CombatGameController.instance.UIDectector.SetFalseEnableTouch();
            CombatGameController.instance.UIDectector.EnableInputFunction(false);
            CombatGameController.instance.SetIsinBattle(false);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Each released part moves positionCilinder forward, so parts fall in array order. mult
        /// scales the push, blast and spin, so heavier slash types throw parts harder; the blast
        /// and spin amounts are random within fixed ranges.
        /// </summary>
        private void DestroyPart(int numberparts, float mult) {
            for (int i = 0; i < numberparts; i++) {
                if (CilinderParts[positionCilinder] != null) {
                    CilinderParts[positionCilinder].GetComponent<Rigidbody>().isKinematic = false;
                    CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddForce(new Vector3(450 * mult, 450 * mult, 0));
                    float ramdomForce = Random.Range(50f, 300f);
                    CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddExplosionForce(ramdomForce * mult, this.transform.position, 5000);
                    float ramdomForceTorque = Random.Range(20f, 120f);
                    CilinderParts[positionCilinder].GetComponent<Rigidbody>().AddTorque(new Vector3(ramdomForceTorque * mult, 0, 0));
                    positionCilinder++;
                }
            }
        }
    }
