/*
 * One entry in the level-select list. If the key "level"+index exists, the level is unlocked, and
 * the key's value is the best star count to display. Locked entries are greyed out with their
 * button disabled; selected stores the index and loads the play scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppAdvisory.social;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelBar : MonoBehaviour
{
    public ObscuredInt index;
    public Text textLevel;
    public Image imageBar;
    public Image[] imageStar;
    public Button button;

    void Start()
    {
        textLevel.text = "level " + index;

        string code = "level" + index;

        if (ObscuredPrefs.HasKey(code))
        {
            textLevel.color = new Color32(0, 0, 0, 255);
            imageBar.color = new Color32(255, 255, 255, 255);
            int starCount = ObscuredPrefs.GetInt(code);

            // Lights the first starCount stars, so a record of 2 lights stars 0 and 1, and a
            // freshly unlocked level stored as 0 lights none.
            for(int i = 0; i < 3; i++)
            {
                if (i < starCount)
                {
                    imageStar[i].gameObject.SetActive(true);
                }
                else
                {
                    imageStar[i].gameObject.SetActive(false);
                }
            }
            button.enabled = true;
        }
        else
        {
            textLevel.color = new Color32(120, 120, 120, 255);
            imageBar.color = new Color32(56, 56, 56, 255);
            for(int i = 0; i < 3; i++)
            {
                imageStar[i].gameObject.SetActive(false);
            }
            button.enabled = false;
        }
    }

    public void selected() {
        DataManager.instance.selectedLevel = index;
        SceneManager.LoadScene("play");
    }
}
