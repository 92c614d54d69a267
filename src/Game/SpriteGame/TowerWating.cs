/*
 * Counts down whole seconds in the Text on child 0, then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.SpriteGame
{
    public class TowerWating : MonoBehaviour
    {

        public void setState(int time)
        {
            StartCoroutine(coutDown(time));
        }

        IEnumerator coutDown(int time)
        {

            // For time 3 it shows 3, 2, 1 for one second each; zero or less deactivates at once,
            // within setState.
            for (int i = time; i > 0; i--)
            {
                transform.GetChild(0).GetComponent<Text>().text = i + string.Empty;
                yield return new WaitForSeconds(1);
            }
            gameObject.SetActive(false);
        }

    }

}
