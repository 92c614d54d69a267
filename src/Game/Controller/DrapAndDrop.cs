using UnityEngine;
using Game.Init;
using Game.SpriteGame;

namespace Game.Controller
{
    /// <summary>
    /// Routes the pointer during play: a press on a sun or pickup collects it, and press, move and
    /// release reach every tower 13, which checks for itself that it was aimed.
    /// </summary>
    public class DrapAndDrop : MonoBehaviour
    {
        /// <summary>
        /// Collected suns fly to the sun counter, whose screen place is read after the camera pan.
        /// </summary>
        public void updateSunPos()
        {
            Global.sunPos = Camera.main.ScreenToWorldPoint(GetComponent<Init.Init>().txtPrice.transform.position);
        }

        void Update()
        {
            if (Global.isGameOver || Global.isPause)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Collider2D col = Physics2D.OverlapPoint(pos, 1 << LayerMask.NameToLayer("Sun"));
                if (col != null && col.GetComponent<Sun>() != null)
                {
                    col.GetComponent<Sun>().collectSun(pos);
                }
                else if (col != null)
                {
                    col.GetComponent<CoinAndPower>().collect();
                }
                foreach (GameObject go in ValriroUtil.getListTower(13))
                {
                    go.GetComponent<Tower>().skill13BottomDown();
                }
            }
            else if (Input.GetMouseButton(0))
            {
                foreach (GameObject go in ValriroUtil.getListTower(13))
                {
                    go.GetComponent<Tower>().skill13BottomMove();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                foreach (GameObject go in ValriroUtil.getListTower(13))
                {
                    go.GetComponent<Tower>().skill13BottomUp();
                }
            }
        }
    }
}
