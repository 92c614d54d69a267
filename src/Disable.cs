/*
 * Deactivates its GameObject after a delay; each setTime call restarts the timer.
 */
using UnityEngine;

public class Disable : MonoBehaviour
{
    public void setTime(float time)
    {
        CancelInvoke();
        Invoke("disable", time);
    }

    void disable()
    {
        gameObject.SetActive(false);
    }
}
