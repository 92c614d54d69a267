/*
 * Runs a skill effect that hurts enemies it touches, using the tower model handed to setState. It
 * deactivates itself when its Spine animation fires a "finish" event.
 */
using UnityEngine;
using Spine.Unity;
using Game.Controller;
using Game.Init;
using DG.Tweening;

namespace Game.SpriteGame
{
    public class Skill2 : MonoBehaviour
    {

        private Game.Model.TowerModel mModel;

        void Start()
        {
            SkeletonAnimation skeleton = gameObject.GetComponent<SkeletonAnimation>();
            skeleton.state.Event += HandleEvent;
        }

     
        void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case "finish":
                    disable();
                   
                    break;
            }
        }

        public void setState(Game.Model.TowerModel model)
        {
            // OnTriggerEnter2D reads this model for damage and explosion type, so it has to be set
            // before the skill can hit anything.
            mModel = model;
        }

        public void disable() {
            gameObject.SetActive(false);
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.tag.Equals("Enemy")) {
                Enemy enemy = col.GetComponent<Enemy>();
                // Enemies whose mSlotState is 3 or 4 are skipped. Any other enemy gets a blood
                // sound, damage from the tower model, and an explosion keyed by the tower state
                // and the enemy's step.
                if (enemy.mSlotState != 4 && enemy.mSlotState != 3)
                {
                    AudioManager.Instance.PlayEBlood();
                    enemy.subEnemy(mModel, col.transform.position);
                    Game.Init.InitSprite.initExplosion(col.transform.position, mModel.state, mModel.state, enemy.mModel.step);
                }
            } 
        }
    }

}
