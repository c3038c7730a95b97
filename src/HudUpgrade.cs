/*
 * The upgrade-screen HUD shows the crystal balance and plays show and hide animations; shop rows
 * call updateCryCount through the static instance after spending.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudUpgrade : MonoBehaviour
{
    public static HudUpgrade instance = null;

    public Text textCry;

    Animator ani;

    void Awake()
    {
        // A later instance replaces the stored one.
        if (instance == null)
        {
            instance = this;
        }
        else {
            Destroy(instance);
            instance = this;
        }

        ani = GetComponent<Animator>();

        updateCryCount();
    }

    public void show() {
        ani.SetTrigger("show");
    }

    public void hide() {
        ani.SetTrigger("hide");
    }

    void activeFalse() {
        gameObject.SetActive(false);
    }

    public void updateCryCount()
    {
        int c = DataManager.instance.getCurCry();
        textCry.text = c.ToString();
    }
}
