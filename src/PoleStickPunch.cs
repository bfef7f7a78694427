/*
 * PoleStickPunch is a training opponent with a shield. Hits it blocks produce only feedback, with
 * no damage. Start switches on battle input and touch, and Death switches them off again. Death
 * also freezes the animator and throws both the shield and the skeleton off as physics bodies.
 * RemoveObjectFromAnimator lets an animated child be detached from animator control so physics can
 * move it.
 */
using UnityEngine;
using UnityEngine.UI;

    public class PoleStickPunch : Enemy {
        public GameObject shield;
        public ParticleSystem _PS;
        private bool shieldThrown;
        public GameObject HalpFC;
    
        void Start() {
            CombatGameController.instance.UIDectector.EnableInputFunction(true);
            DungeonController.instance.CheckCooldownAttackBar(true);
            CombatGameController.instance.SetIsinBattle(true);
            CombatGameController.instance.UIDectector.SetTrueEnableTouch();
            CombatGameController.instance.PC.ActiveLowHP(false);
            Invoke("CooldownInitCombat", 1f);
            _target = CombatGameController.instance._player;
            this.Stats.StartLevelEnemy(1);
        }

        private void Update() {
            base.Update();
        }

        public override void ApplyDmg() {
            base.ApplyDmg();
        }
        
        /// <summary>
        /// Blocked hits only play the child particle and shake the camera; no damage is taken.
        /// </summary>
        protected override void DamageBlocked(float dmg, bool critic, int type, bool fc) {
            this.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        }

        public void CheckFullCounterHelp() {
        }

        private void DropShield() {
            this.Stats.SetVelocityCD(3f);
            this.Stats._isBlocking = false;
            DetachShield();
            this.EndAttack();
            this.Stats._isBlocking = false;
        }

        /// <summary>
        /// shieldThrown makes this run only once, so calling it from several paths, Death among
        /// them, does not push the shield twice.
        /// </summary>
        public void DetachShield() {
            if (this.shieldThrown) {
                return;
            }
            this.shieldThrown = true;
            RemoveObjectFromAnimator(shield, GetComponent<Animator>());
            shield.GetComponent<Rigidbody>().isKinematic = false;
            shield.GetComponent<Rigidbody>().AddForce(new Vector3(-100, 150, 70));
            shield.GetComponent<Rigidbody>().AddTorque(new Vector3(-100, 50, 70));
        }

        /// <summary>
        /// The object is unparented while Rebind runs, so the animator's new bindings leave it out.
        /// playbackTime is saved and restored around Rebind, and the object is then put back under
        /// its parent, now free for the physics forces applied next.
        /// </summary>
        public static void RemoveObjectFromAnimator(GameObject gameObject, Animator animator) {
            Transform gameObjectTransform = gameObject.transform.parent;
            gameObject.transform.SetParent(null);
            var lastState = animator.playbackTime;
            animator.Rebind();
            animator.playbackTime = lastState;
            gameObject.transform.SetParent(gameObjectTransform);
        }

        /// <summary>
        /// Animator speed 0 and StopUpdate freeze the enemy before its parts are handed to physics.
        /// Battle input is switched off here, not after the two-second delay.
        /// </summary>
        protected override void Death() {
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().speed = 0;
            this.StopUpdate = true;
            this.DetachShield();
            RemoveObjectFromAnimator(this.Skeleton, GetComponent<Animator>());
            Skeleton.GetComponent<Rigidbody>().isKinematic = false;
            Skeleton.GetComponent<Rigidbody>().AddForce(new Vector3(-100, 150, 70));
            Skeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100, 50, 70));
            Invoke("Destroy", 2f);
            DungeonController.instance.CheckCooldownAttackBar(false);
            CombatGameController.instance.UIDectector.EnableInputFunction(false);
            CombatGameController.instance.UIDectector.SetFalseEnableTouch();
            CombatGameController.instance.SetIsinBattle(false);
        }
        
        public void DestroyEnemy() {
            Death();
        }
    }
