/*
 * Swaps the three background sprites by map range when the scene starts. Maps 13 to 24, 25 to 36
 * and 37 to 48 each use their own set, and any other map keeps the sprites already assigned to
 * bg1, bg2 and bg3.
 */
using UnityEngine;

namespace Game.Init
{
    public class InitBackground : MonoBehaviour
    {
        public GameObject bg1;
        public GameObject bg2;
        public GameObject bg3;
        /// <summary>
        /// Sprite sets per map group; the _1 to _3 sprites go to bg1 to bg3 in that order.
        /// </summary>
        public Sprite bg2_1;
        public Sprite bg2_2;
        public Sprite bg2_3;
        public Sprite bg3_1;
        public Sprite bg3_2;
        public Sprite bg3_3;
        public Sprite bg4_1;
        public Sprite bg4_2;
        public Sprite bg4_3;

        // Use this for initialization
        void Start()
        {
            // Ranges are inclusive and do not overlap, so at most one branch applies.
            if (Global.map >= 13 && Global.map <= 24)//map 2
            {
                bg1.GetComponent<SpriteRenderer>().sprite = bg2_1;
                bg2.GetComponent<SpriteRenderer>().sprite = bg2_2;
                bg3.GetComponent<SpriteRenderer>().sprite = bg2_3;
            }
            else if (Global.map >= 25 && Global.map <= 36)
            {
                bg1.GetComponent<SpriteRenderer>().sprite = bg3_1;
                bg2.GetComponent<SpriteRenderer>().sprite = bg3_2;
                bg3.GetComponent<SpriteRenderer>().sprite = bg3_3;
            }
            else if (Global.map >= 37 && Global.map <= 48)
            {
                bg1.GetComponent<SpriteRenderer>().sprite = bg4_1;
                bg2.GetComponent<SpriteRenderer>().sprite = bg4_2;
                bg3.GetComponent<SpriteRenderer>().sprite = bg4_3;
            }
        }
    }
}
