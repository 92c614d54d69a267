/*
 * Board tile that highlights itself while a Target-tagged collider passes over it. The tint
 * depends on whether the target is a defense and whether a Tower-layer collider sits at the tile
 * centre. It is cleared after three seconds or when the target leaves.
 */
using UnityEngine;

namespace Game.SpriteGame
{
    public class Tile : MonoBehaviour 
    {
        public int step;
        /// <summary>
        /// Tower.disable clears isHasTower, or isHasDefense for state 30, when the tower standing
        /// here goes away.
        /// </summary>
        public bool isHasTower = false;
        public bool isHasDefense = false;
        void OnTriggerEnter2D(Collider2D col)
        {

            if (col.tag.Equals("Target"))
            {
                Collider2D mCol = Physics2D.OverlapPoint(transform.position, 1 << LayerMask.NameToLayer("Tower"));
                Color mColor = Color.white;
                if(col.GetComponent<Target>().isDefense)
                {
                    mColor = Color.green;
                }
                // Green means exactly one of "defense target" and "tower present" holds. So a
                // defense target over an empty tile, or a plain target over an occupied tile,
                // shows green; the other two cases show white.
                if (mCol != null)
                {
                    if(col.GetComponent<Target>().isDefense)
                    {
                        mColor = Color.white;
                    }
                    else
                    {
                        mColor = Color.green;
                    }
                }
                
                // The tint is drawn at half opacity.
                mColor.a = 0.5f;
                transform.GetComponent<SpriteRenderer>().color = mColor;
                Invoke("backToNomal", 3f);
            }
        }

        void backToNomal()
        {
            // Also cancels the pending three-second call when the target leaves early.
            CancelInvoke();
            // Alpha 0 hides the tile sprite entirely.
            transform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1,0);
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (col.tag.Equals("Target"))
            {
                backToNomal();
            }
        }
    }
}
