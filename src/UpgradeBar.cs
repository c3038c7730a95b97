/*
 * A shop row for one levelled upgrade. Its current level is stored in ObscuredPrefs under code,
 * and priceIndex[level] is the price of the next step. upgrade charges crystals, raises the level,
 * redraws the row and plays the "up" animation with the button disabled; upFinish re-enables the
 * button unless the maximum is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UpgradeBar : MonoBehaviour
{
    public ObscuredString code;
    public string upName;
    public ObscuredInt maxlv;
    public int[] priceIndex;
    public Button buttonUp;
    public Text textName;
    public Text textPrice;
    public GameObject upArrow;
    Animator ani;

    void Awake()
    {
        ani = GetComponent<Animator>();
        updateState();
    }

    void updateState() {
        // A missing key reads as level 0.
        int curLevel = ObscuredPrefs.GetInt(code);

        textName.text = upName + " lv." + curLevel;

        if (curLevel < maxlv)
        {
            upArrow.SetActive(true);
            buttonUp.interactable = true;
            // priceIndex needs at least maxlv entries; for example, level 2 of 5 shows
            // priceIndex[2].
            textPrice.text = priceIndex[curLevel].ToString();
            textPrice.rectTransform.anchoredPosition = new Vector2(20, -5);
        }
        else {
            upArrow.SetActive(false);
            buttonUp.interactable = false;
            textPrice.text = "max";
            textPrice.rectTransform.anchoredPosition = new Vector2(0, -5);
        }
    }

    public void upgrade() {
        int curLevel = ObscuredPrefs.GetInt(code);

        // Already at the maximum level, so nothing is charged.
        if (curLevel >= maxlv)
            return;

        int curPrice = priceIndex[curLevel];

        int curCry = DataManager.instance.getCurCry();

        if ((curCry - curPrice) >= 0)
        {
            ObscuredPrefs.SetInt(code, curLevel + 1);

            DataManager.instance.addCry(-curPrice);
            HudUpgrade.instance.updateCryCount();

            updateState();
            upBegin();
        }
    }

    void upBegin() {
        buttonUp.interactable = false;

        ani.SetTrigger("up");
    }

    void upFinish() {
        if (ObscuredPrefs.GetInt(code) < maxlv)
        {
            buttonUp.interactable = true;
        }
    }
}
