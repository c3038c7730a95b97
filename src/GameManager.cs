/*
 * Runs one play session. Start builds the selected level, spawns the player with attacks off, and
 * starts onReady, which waits 2.5 s, drops the gems and switches to Play. While in Play, Update
 * polls for an empty board and a finished generator, then runs onClear. damage removes up to 3
 * lives per hit and, at zero, kills the player, freezes the gems and runs onFail; continueGame
 * revives the player with one life. curState gates damage, polling and GemGen spawning, so the
 * coroutines must set it before any of those can run.
 */
using System.Collections;
using System.Collections.Generic;
using AppAdvisory.social;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour
{
    public enum GameState { None, Ready, Play, Clear, Fail };

    /// <summary>
    /// Set in Awake with no duplicate check; other scripts reach the manager through it.
    /// </summary>
    public static GameManager instance;

    [Header("GameState")]
    public GameState curState;

    [Header("object")]
    public HudPlaymenu playUI;
    public HudBottommenu bottomUI;

    public GameObject player;
    public GameObject[] level;

    Control c;

    public ObscuredFloat magSpeed;

    public ObscuredInt life = 3;

    private float lastCheck;

    private GemGen curGenerator;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        curState = GameState.None;

        // selectedLevel is 1-based while the level array is 0-based, so level 1 loads level[0].
        int curStage = DataManager.instance.selectedLevel - 1;
        Instantiate(level[curStage], Vector3.zero, Quaternion.identity);

        // This can be null in a level with no generator; Update then clears on the first check
        // that finds no gems.
        curGenerator = FindObjectOfType<GemGen>();

        GameObject obj = Instantiate(player, new Vector3(0f, -3f, 0f), Quaternion.identity);
        c = obj.GetComponent<Control>();
        c.init();
        c.attackEnable(false);

        StartCoroutine("onReady");
    }

    // Update is called once per frame
    void Update()
    {
        if (curState != GameState.Play)
            return;

        // Throttles the FindObjectOfType scan to about three times a second.
        if (lastCheck + 0.3f < Time.time) {
            lastCheck = Time.time;

            // No clear is declared while the player is dead or missing, for example between a
            // death and a continue.
            if (c && !c.isDead) {
                Gem remain = FindObjectOfType<Gem>();
                if (remain == null) {
                    if (curGenerator)
                    {
                        if (curGenerator.genFinish()) {
                            StartCoroutine("onClear");
                        }
                    }
                    else {
                        StartCoroutine("onClear");
                    }
                }
            }
        }


    }

    IEnumerator onReady() {
        curState = GameState.Ready;

        yield return new WaitForSeconds(2.5f);
 
        Gem[] gems = FindObjectsOfType<Gem>();
        for(int i = 0; i < gems.Length; i++)
        {
            if (!gems[i].noFallWhenStart)
            {
                // Gems flagged noFallWhenStart stay still; all other gems get a downward push.
                gems[i].GetComponent<Rigidbody>().AddForce(Vector3.down * 8f);
            }
        }

        c.attackEnable(true);

        curState = GameState.Play;
    }

    IEnumerator onClear() {
        curState = GameState.Clear;

        yield return new WaitForSeconds(1f);

        playUI.showClear(life);
        bottomUI.showMenu();

        c.attackEnable(false);

        ObscuredString curStageName = "level" + DataManager.instance.selectedLevel;
        ObscuredString nextStageName = "level" + (DataManager.instance.selectedLevel + 1);

        // Creating the next stage's key with 0 stars is what unlocks it, because LevelBar checks
        // only HasKey.
        if (!DataManager.instance.isLastStage() && !ObscuredPrefs.HasKey(nextStageName)) {
            ObscuredPrefs.SetInt(nextStageName, 0);
        }

        int oldRecord = ObscuredPrefs.GetInt(curStageName);

        // Stores only the best star count, so a replay that ends with fewer lives keeps the older,
        // higher record.
        if (oldRecord < life) {
            ObscuredPrefs.SetInt(curStageName, life);
        }

        int totalStar = DataManager.instance.getStarCount();
        LeaderboardManager.ReportScore("LEADERBOARD_ID", totalStar);

        if (!DataManager.instance.isLastStage())
        {
            ObscuredPrefs.SetInt("lastStage", DataManager.instance.selectedLevel + 1);
        }

        Crystal[] cry = FindObjectsOfType<Crystal>();

        for(int i = 0; i < cry.Length; i++)
        {
            cry[i].clear(true);
        }

        // After level 3 an ad is tried; the rating box appears only when show() returns false and
        // the level is above 7.
        if (DataManager.instance.selectedLevel > 3 && !tiUnityAds.instance.show())
        {
            if (DataManager.instance.selectedLevel > 7) {
                PaperPlaneTools.RateBox.Instance.Show();
            }
        }
    }

    public void damage(int d) {
        if (c == null)
            return;

        // Hits are ignored once the lives are gone or outside Play, so a dying player cannot lose
        // more lives.
        if (life < 1)
            return;

        if (curState != GameState.Play)
            return;

        // Damage is capped at 3, so a gem with curDivLevel 5 removes 3 lives and 3 HUD stars.
        int dmg = d;
        if (dmg > 3)
        {
            dmg = 3;
        }

        for(int i = 0; i < dmg; i++)
        {
            playUI.decreaseLife();
        }

        life -= dmg;

        if (life < 1)
        {
            life = 0;

            c.dead();
            stopAllGems();

            StartCoroutine("onFail");
        }


    }

    IEnumerator onFail()
    {
        curState = GameState.Fail;

        yield return new WaitForSeconds(3f);

        bottomUI.showFailMenu();

        tiUnityAds.instance.show();
    }

    public void stopAllGems() {
        Gem[] gems = FindObjectsOfType<Gem>();
        for (int i = 0; i < gems.Length; i++)
        {
            gems[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public void continueGame() {
        StartCoroutine("onContinue");
    }

    IEnumerator onContinue() {
        playUI.addLife();

        // A continue always restores exactly one life, matching the single star that addLife turns
        // back on.
        life = 1;

        yield return new WaitForSeconds(1f);

        // The player spawns off-screen at y -10 with attacks off, then moves to its normal y -3
        // half a second later, before revive.
        GameObject obj = Instantiate(player, new Vector3(0f, -10f, 0f), Quaternion.identity);
        c = obj.GetComponent<Control>();
        c.init();

        c.attackEnable(false);

        yield return new WaitForSeconds(0.5f);

        c.transform.position = new Vector3(0f, -3f, 0f);
        c.revive();

        // Play resumes here, which also restarts GemGen timing and the clear check.
        curState = GameState.Play;
    }
}
