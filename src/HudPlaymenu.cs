/*
 * The play-screen HUD shows the level number and crystal count, plays the level and clear
 * animations, and tracks lives as three star objects. Stars are removed from the highest index
 * down. Pause and resume work by setting Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HudPlaymenu : MonoBehaviour
{
    public static HudPlaymenu instance;
    [Header("stage")]
    public Text textLevel;
    public GameObject[] star;
    public GameObject damageEffect;
    public Transform[] effectPos;

    [Header("crystal")]
    public Text textCry;
    Animator ani;

    void Awake()
    {
        instance = this;
        textLevel.text = "level " + DataManager.instance.selectedLevel;
        ani = GetComponent<Animator>();
    }

    void Start()
    {
        updateCryCount();
        ani.SetTrigger("showLevel");
    }

    public void showClear(int curLife) {
        ani.SetTrigger("clear");
        // The star count given to the animator is the number of lives left.
        ani.SetInteger("star", curLife);
        
    }

    public void backToMain() {
        Time.timeScale = 1f;
        SceneManager.LoadScene("menu");
    }

    public void gamePause()
    {
        Time.timeScale = 0f;
    }

    public void gameResume()
    {
        Time.timeScale = 1f;
    }

    public void decreaseLife() {
        // Hides the highest star that is still active, so repeated calls remove stars 2, 1 and 0
        // in turn; with none left, it does nothing.
        for (int i = 2; i >= 0; i--)
        {
            if (star[i].activeSelf) {
                star[i].SetActive(false);

                Instantiate(damageEffect, effectPos[i].position, Quaternion.identity);
                break;
            }
        }
    }

    public void addLife()
    {
        // A continue grants one life, so only the first star comes back.
        star[0].SetActive(true);
    }

    public void updateCryCount() {
        int c = DataManager.instance.getCurCry();
        textCry.text = c.ToString();
    }
}
