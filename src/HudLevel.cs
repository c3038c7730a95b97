/*
 * A paged level-select menu with 8 pages, each 1000 units wide. The anchor shifts left by 1000 per
 * page index. showMenu jumps straight to the page holding the last played stage and refreshes the
 * star total. pageLeft and pageRight set a target, and Update slides the anchor there at 4000
 * units per second.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class HudLevel : MonoBehaviour
{
    public RectTransform anchor;
    public Text textStarCount;
    public Text textPage;

    Vector2 target;
    bool move;
    int curIndex;

    Animator ani;
    int count = 8;

    void Awake()
    {
        ani = GetComponent<Animator>();
        anchor.anchoredPosition = new Vector2(-1000 * curIndex, 0);
        updatePageCount();
    }

    public void showMenu()
    {
        int s = DataManager.instance.getStarCount();
        textStarCount.text = s.ToString();

        int curStage = ObscuredPrefs.GetInt("lastStage");
        // Each page holds eight stages: stages 1 to 8 are page 0, stage 9 is page 1 and stage 64
        // is page 7. A stored 0 also gives page 0, since -1 / 8 truncates to 0.
        curIndex = (curStage - 1) / 8;
        anchor.anchoredPosition = new Vector2(-1000 * curIndex, 0);
        updatePageCount();
        ani.SetTrigger("show");
    }
    
    public void hideMenu()
    {
        ani.SetTrigger("hide");
    }
    
    void activeFalse()
    {
        gameObject.SetActive(false);
    }
    
    public void pageLeft()
    {
        // Presses during a slide are ignored, so the target never changes mid-move.
        if(move)
        {
            return;
        }
        if(curIndex <= 0)
        {
            curIndex = 0;
            return;
        }
        curIndex--;
        target.x = -1000 * curIndex;
        move = true;
        updatePageCount();
    }
    
    public void pageRight()
    {
        if(move)
        {
            return;
        }
        if(curIndex >= count - 1)
        {
            curIndex = count - 1;
            return;
        }
        curIndex++;
        target.x = -1000 * curIndex;
        move = true;
        updatePageCount();
    }

    void Update()
    {
        if(!move)
        {
            return;
        }
        anchor.anchoredPosition = Vector2.MoveTowards(anchor.anchoredPosition, target, 4000f * Time.deltaTime);
        // MoveTowards lands exactly on the target, so this equality check ends the slide.
        if(anchor.anchoredPosition == target)
        {
            move = false;
        }
    }

    void updatePageCount()
    {
        textPage.text = (curIndex + 1).ToString() + " / " + count;
    }
}
