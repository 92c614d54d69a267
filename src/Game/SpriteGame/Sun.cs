/*
 * Collectible sun that flies to Global.sunPos when collected, either through collectSun or on its
 * own two seconds after enabling when Global.isMargetPoo is set. One second after collection,
 * disable pays out 5 into Global.totalPrice. isDisable marks a sun as collected so that only
 * collected suns pay.
 */
using UnityEngine;
using Game.Init;
using DG.Tweening;
using Game.Controller;
using Game.Model;

namespace Game.SpriteGame
{
    public class Sun : MonoBehaviour
    {
        public float mPosY;

        private Vector3 mMarget;
        public bool isDisable;
        void OnEnable()
        {
            isDisable = false;
            if (Global.isMargetPoo)
            {
                Invoke("autoCollectSun", 2f);
            }
        }

        void Update()
        {
           
        }

        void disable()
        {
            CancelInvoke();
            // Pays only below 2000, so the total can go past it by up to 4: at 1998 it pays and
            // reaches 2003.
            if (isDisable &&Global.totalPrice < 2000)
            {
               
                AudioManager.Instance.PlayGSun();
                Global.totalPrice += 5;
                // On map 1, a Guild in state 3 is advanced once a sun has been paid for.
                if(Global.map == 1 && GameObject.Find("Script").GetComponent<Guild>().state == 3)
                {
                    GameObject.Find("Script").GetComponent<Guild>().updateState();
                }
            }
            // Ends by calling disable on the Skill component of the same object, whether or not
            // anything was paid.
            GetComponent<Skill>().disable();
        }
        public void collectSun(Vector2 pos)
        {
            CancelInvoke();
            GetComponent<Rigidbody2D>().DOMove(Global.sunPos, 0.5f);
            Game.Init.InitSprite.initExplosion(pos, 2, 2, 50);
            isDisable = true;
            Invoke("disable", 1f);
        }

        public void autoCollectSun()
        {
            CancelInvoke();
            GetComponent<Rigidbody2D>().DOMove(Global.sunPos, 0.5f);
            Game.Init.InitSprite.initExplosion(transform.position, 2, 2, 50);
            isDisable = true;
            Invoke("disable", 1f);
        }

        void OnDisable()
        {
            // Drops any pending autoCollectSun or disable, so a re-enabled pooled sun starts with
            // no old timer.
            CancelInvoke();
        }
    }
}
