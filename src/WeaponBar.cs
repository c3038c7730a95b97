/*
 * A shop row for one main weapon. Ownership is the presence of an ObscuredPrefs key named by code,
 * and the "curWeapon" string holds the code of the equipped weapon. checkState shows exactly one
 * of the buy, select or selected buttons, tinting the background green for the equipped weapon.
 * select re-runs checkState on every WeaponBar so that only one row stays highlighted.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponBar : MonoBehaviour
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
        // Only HasKey decides ownership; the stored true is never read.
        if (ObscuredPrefs.HasKey(code))
        {
            imgaeBG.color = new Color32(255, 255, 255, 255);
            buttonBuy.gameObject.SetActive(false);
            buttonSelect.gameObject.SetActive(true);
            buttonSelected.gameObject.SetActive(false);

            if (ObscuredPrefs.GetString("curWeapon") == code)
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

        // Buying fails silently when crystals run short; an exact balance is enough and leaves 0.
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
            // Overwrites the previous choice, so only one weapon is ever equipped.
            ObscuredPrefs.SetString("curWeapon", code);

            WeaponBar[] wBars = FindObjectsOfType<WeaponBar>();

            for(int i = 0; i < wBars.Length; i++)
            {
                wBars[i].checkState();
            }
        }
    }
}
