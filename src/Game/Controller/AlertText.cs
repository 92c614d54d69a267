using UnityEngine;
using UnityEngine.UI;

namespace Game.Controller
{
    /// <summary>
    /// Big centre message such as READY, GO! and FINAL WAVE.
    /// </summary>
    public class AlertText : MonoBehaviour
    {
        public Text txtAlert;

        /// <summary>
        /// Shows text; unless it should stay, it hides after 2 seconds.
        /// </summary>
        public void setActive(string text, bool isStay)
        {
            CancelInvoke();
            txtAlert.text = text;
            txtAlert.gameObject.SetActive(true);
            if (!isStay)
            {
                Invoke("hide", 2f);
            }
        }

        void hide()
        {
            txtAlert.gameObject.SetActive(false);
        }
    }
}
