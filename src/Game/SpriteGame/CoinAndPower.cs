using UnityEngine;
using Game.Controller;

namespace Game.SpriteGame
{
    /// <summary>
    /// A coin (state 0) or power (state 1) pickup dropped on some waves. A tap adds one; left
    /// alone it hides after a few seconds.
    /// </summary>
    public class CoinAndPower : MonoBehaviour
    {
        public int state;
        public Sprite sCoin;
        public Sprite sPower;

        public void setState(int state)
        {
            this.state = state;
            GetComponent<SpriteRenderer>().sprite = state == 0 ? sCoin : sPower;
            transform.position = new Vector2(Random.Range(-4f, 4f), Random.Range(-2f, 2f));
            CancelInvoke();
            Invoke("disable", 8f);
        }

        public void collect()
        {
            if (state == 0)
            {
                Global.totalCoin++;
                PlayerPrefs.SetInt(kw.coin, Global.totalCoin);
            }
            else
            {
                Global.totalPower++;
            }
            AudioManager.Instance.PlayGSun();
            disable();
        }

        void disable()
        {
            CancelInvoke();
            gameObject.SetActive(false);
        }
    }
}
