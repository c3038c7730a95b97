/*
 * The main menu panel. It shows the saved crystal total from DataManager, loads the play scene,
 * opens the leaderboard and quits on Escape. Show and hide are animator triggers. showMenu
 * refreshes the count first, so crystals earned in play appear on return.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HudMainmenu : MonoBehaviour
{
    public Text textCry;
    Animator ani;

    void Awake()
    {
        ani = GetComponent<Animator>();
    }

    void Start()
    {
        updateCryCount();
    }

    public void playInfinite()
    {
        SceneManager.LoadScene("play");
    }

    public void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
            return;
        }
    }

    public void showMenu()
    {
        updateCryCount();
        ani.SetTrigger("show");
    }

    public void hideMenu()
    {
        ani.SetTrigger("hide");
    }

    public void updateCryCount()
    {
        int cry = DataManager.instance.getCurCry();
        textCry.text = cry.ToString();
    }

    public void showLeaderboard()
    {
        AppAdvisory.social.LeaderboardManager.ShowLeaderboardUI();
    }
}
