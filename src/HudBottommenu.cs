/*
 * The bottom menu shown on a clear or a failure. It fires the animator triggers, reloads scenes,
 * advances the level, handles the crystal-paid continue and manages the rewarded-ad buttons.
 * showMenu and showFailMenu both recompute the reward and refresh the ad buttons first, and
 * adRewardDone grants the curReward computed there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class HudBottommenu : MonoBehaviour
{
    public static HudBottommenu instance;
    public Text textContinuePrice;
    public Button[] buttonAdReward;
    public Text[] textReward;
    public GameObject rewardEffect;
    ObscuredInt curReward;
    Animator ani;

    void Awake()
    {
        instance = this;
        ani = GetComponent<Animator>();
    }

    public void showMenu() {

        checkRewardAdEnable();
        ani.SetTrigger("show");
    }

    public void showFailMenu() {

        // A continue costs 30 crystals per level number, so level 4 costs 120; continueGame uses
        // the same formula.
        int price = DataManager.instance.selectedLevel * 30;
        textContinuePrice.text = price.ToString();

        checkRewardAdEnable();
        ani.SetTrigger("showFail");
    }

    public void hideFailMenu()
    {
        ani.SetTrigger("hideFail");
    }

    public void replay() {
        SceneManager.LoadScene("play");
    }

    public void backToMenu() {
        SceneManager.LoadScene("menu");
    }

    public void nextLevel() {
        if (DataManager.instance.isLastStage())
            return;

        // Reloading the play scene makes GameManager.Start load the incremented level.
        DataManager.instance.selectedLevel += 1;
        SceneManager.LoadScene("play");
    }

    public void continueGame() {
        int price = DataManager.instance.selectedLevel * 30;
        int curCry = DataManager.instance.getCurCry();

        // When the balance is short nothing happens, and the fail menu stays open.
        if ((curCry - price) >= 0)
        {
            DataManager.instance.addCry(-price);
            HudPlaymenu.instance.updateCryCount();
            hideFailMenu();
            GameManager.instance.continueGame();
        }
    }

    public void adRewardRequest() {
        tiUnityAds.instance.showRewardAd();
    }

    public void adRewardDone() {
        buttonAdReward[0].gameObject.SetActive(false);
        buttonAdReward[1].gameObject.SetActive(false);

        DataManager.instance.addCry(curReward);

        HudPlaymenu.instance.updateCryCount();
        Instantiate(rewardEffect, new Vector3(1.6f, -1.4f, 0f), Quaternion.identity);
    }

    void checkRewardAdEnable()
    {
        int curStage = DataManager.instance.selectedLevel - 1;

        // The reward grows by 150 every eight levels: levels 1 to 8 give 150 and levels 9 to 16
        // give 300.
        int curRatio = (curStage / 8) + 1;

        curReward = curRatio * 150;

        // Both reward buttons and both labels follow whether tiUnityAds reports that a reward is
        // available now.
        bool rewardable = tiUnityAds.instance.checkRewardTime();

        buttonAdReward[0].gameObject.SetActive(rewardable);
        buttonAdReward[1].gameObject.SetActive(rewardable);

        textReward[0].text = "+" + curReward.ToString();
        textReward[1].text = "+" + curReward.ToString();

        textReward[0].gameObject.SetActive(rewardable);
        textReward[1].gameObject.SetActive(rewardable);
    }
}
