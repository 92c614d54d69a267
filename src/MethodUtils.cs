using UnityEngine;

/// <summary>
/// Scene helper for the ads-off fallback shown while no banner has loaded.
/// </summary>
public class MethodUtils : MonoBehaviour
{
    public static MethodUtils Instance
    {
        get;
        private set;
    }

    public GameObject adsOff;

    void Awake()
    {
        MethodUtils.Instance = this;
    }

    public void showAdsOff()
    {
        adsOff.SetActive(true);
    }

    public void hideAdsOff()
    {
        adsOff.SetActive(false);
    }
}
