/*
 * A shop row for one side weapon. An ObscuredPrefs key named by code marks the weapon as owned,
 * and the "sidecannon" string holds the code of the selected one. checkState turns these into one
 * of three exclusive buttons (buy, select or selected), with a green background when selected.
 * select refreshes every row so that the previous choice loses its highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SideWeaponBar : MonoBehaviour
{
    public ObscuredString code;
    public ObscuredInt price;

    public Image imgaeBG;
    public Button buttonBuy;
    public Button buttonSelect;
    public Button buttonSelected;

    public Text textPrice;

    public void Awake()
    {
       
        textPrice.text = price.ToString();
        
        checkState();
    }

    public void checkState() {
        // Only the key's presence matters; buy stores true, but that value is never read here.
        if (ObscuredPrefs.HasKey(code))
        {
            imgaeBG.color = new Color32(255, 255, 255, 255);
            buttonBuy.gameObject.SetActive(false);
            buttonSelect.gameObject.SetActive(true);
            buttonSelected.gameObject.SetActive(false);

            if (ObscuredPrefs.GetString("sidecannon") == code)
            {
                imgaeBG.color = new Color32(0, 255, 0, 255);
                buttonSelect.gameObject.SetActive(false);
                buttonSelected.gameObject.SetActive(true);
            }
        }
        else {
            imgaeBG.color = new Color32(255, 255, 255, 255);
            buttonBuy.gameObject.SetActive(true);
            buttonSelect.gameObject.SetActive(false);
            buttonSelected.gameObject.SetActive(false);
        }
    }

    public void buy() {
        int curCry = DataManager.instance.getCurCry();

        // The purchase goes through when the balance covers the price, so 100 crystals buys a
        // 100-crystal item and leaves 0.
        if ((curCry - price) >= 0)
        {
            ObscuredPrefs.SetBool(code, true);
            this.checkState();

            DataManager.instance.addCry(-price);
            HudUpgrade.instance.updateCryCount();
        }
    }

    public void select() {
        if (ObscuredPrefs.HasKey(code))
        {
            ObscuredPrefs.SetString("sidecannon", code);

            SideWeaponBar[] wBars = FindObjectsOfType<SideWeaponBar>();

            for (int i = 0; i < wBars.Length; i++)
            {
                wBars[i].checkState();
            }
        }
    }
}
