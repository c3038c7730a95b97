/*
 * Reflects the stored noads purchase flag: once it is set, the buy button is disabled and labelled
 * "bought", and the TIAdmob banner is hidden. buy and restore hand off directly to tiBilling.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class NoAds : MonoBehaviour
{
    public static NoAds instance;
    public Button buttonBuy;
    public Button buttonRestore;
    public Text textPrice;
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        stateUpdate();
    }

    public void stateUpdate() {
        if (ObscuredPrefs.GetBool("noads"))
        {
            textPrice.text = "bought";
            buttonBuy.interactable = false;
            TIAdmob.instance.hide();
        }
        else {
            textPrice.text = "1.99$";
            buttonBuy.interactable = true;
        }

        // The restore button is hidden in both branches.
        buttonRestore.gameObject.SetActive(false);
    }

    public void buy() {
        tiBilling.instance.buy();
    }

    public void restore() {
        tiBilling.instance.restore();
    }
}
