using UnityEngine;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The no-ads purchase. It sits on the DataManager object, so it is kept across scenes.
/// </summary>
public class tiBilling : MonoBehaviour
{
    public static tiBilling instance;

    const string productNoAds = "noads";

    void Awake()
    {
        instance = this;
    }

    public void buy()
    {
        Store.Purchase(productNoAds, storeResult);
    }

    public void restore()
    {
        Store.Restore(productNoAds, storeResult);
    }

    /// <summary>
    /// A paid or owned no-ads product turns ads off for good.
    /// </summary>
    void storeResult(string productId, bool paid)
    {
        if (paid && productId == productNoAds)
        {
            ObscuredPrefs.SetBool("noads", true);
            NoAds.instance.stateUpdate();
        }
    }
}
