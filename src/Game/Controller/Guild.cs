using UnityEngine;
using UnityEngine.UI;

namespace Game.Controller
{
    /// <summary>
    /// The map 1 tutorial. Each step shows a hint and advances when the player does it: 2 build a
    /// tower, 3 collect a sun, 4 use a super skill, 5 buy auto-collect, 6 sell a tower.
    /// </summary>
    public class Guild : MonoBehaviour
    {
        public int state;
        public Text txtGuild;
        private string[] mHints = {
            "",
            "",
            "Pick a tower above, then drag it onto a tile",
            "Tap a sun to collect it",
            "Drag the super skill onto a tower",
            "Buy the magnet to collect suns by itself",
            "Drag the shovel onto a tower to sell it"
        };

        void Start()
        {
            if (Global.map == 1)
            {
                state = 2;
                showHint();
            }
        }

        public void updateState()
        {
            state++;
            showHint();
        }

        /// <summary>
        /// The hint hides once the last step is done.
        /// </summary>
        void showHint()
        {
            txtGuild.gameObject.SetActive(state < mHints.Length);
            if (state < mHints.Length)
            {
                txtGuild.text = mHints[state];
            }
        }
    }
}
