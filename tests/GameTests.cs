/*
 * Drives the game through its text commands and checks the result in scene objects, saved prefs
 * and captured console output. Each test calls start, which clears the log, seeds Random with 1
 * and runs Program.start, then overwrites the crystal count and the unlocked level keys. play then
 * sends commands such as "wait", "click", "key" and "touch" to Program.command, in the order
 * given. All console text lands in the static log, which assertions about ads, the leaderboard and
 * the rate box search for substrings. The log, the prefs and the scene are shared static state, so
 * the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, played through the example's scenes as the start plays them, then the rules they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Grows across every run call in a test and is only reset by start and by the relaunch in the
    /// first-launch test, so a Contains check can match output from any earlier command in the same
    /// test.
    /// </summary>
    static string log;

    /// <summary>
    /// Swaps Console.Out for a buffer while the action runs and restores the previous writer in
    /// finally, so a command that throws still leaves the console working and its partial output
    /// still reaches log.
    /// </summary>
    static void run(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
            log += output.ToString();
        }
    }

    /// <summary>
    /// All commands share one capture and run strictly in order; the tests use "wait" commands to
    /// space actions in time.
    /// </summary>
    static void play(params string[] commands) { run(() => { foreach (string c in commands) Program.command(c); }); }

    /// <summary>A fresh start from the boot scene, with these crystals and unlocked levels saved.</summary>
    static void start(int crystals = 0, string prefs = null, params int[] unlocked)
    {
        // The log is cleared before Program.start so only this launch's output is seen; crystals
        // and unlocked keys are written after start, so they replace whatever start loaded or
        // defaulted.
        log = "";
        UnityEngine.Random.InitState(1);
        run(() => Program.start(prefs));
        ObscuredPrefs.SetInt("fuckingCry", crystals);
        // A key "levelN" is written with value 0 for each n; the level-select test shows that a
        // present key makes the level's button enabled, and that its value is the number of stars
        // shown.
        foreach (int n in unlocked) ObscuredPrefs.SetInt("level" + n, 0);
    }

    /// <summary>Chooses level n from the menu and waits until play begins.</summary>
    static void playLevel(int n, int crystals = 0)
    {
        start(crystals, null, n);
        // The first wait covers the boot scene, which the first-launch test shows is still "boot"
        // at 1.4 seconds and "menu" by 1.6; the 2.6 seconds after the click must pass before the
        // state is checked as Play.
        play("wait 2", "click level" + n + " selected", "wait 2.6");
        Assert.Equal(GameManager.GameState.Play, GameManager.instance.curState);
    }

    /// <summary>
    /// First throws when no component has that name, so a missing object fails the test at the
    /// lookup rather than at a later null access.
    /// </summary>
    static T find<T>(string name) where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name); }
    static string text(string name) { return find<Text>(name).text; }
    static Gem[] gems() { return UnityEngine.Object.FindObjectsOfType<Gem>(); }
    /// <summary>
    /// Reads the same key that start and the tests write the crystal count to.
    /// </summary>
    static int crystals() { return ObscuredPrefs.GetInt("fuckingCry"); }

    /// <summary>
    /// Runs at most 8 rounds, because a gem hit for 1000 may split into smaller gems that need
    /// their own round; the 0.1 wait gives the children time to appear, and the loop ends early
    /// once no gem is left.
    /// </summary>
    static void killAll()
    {
        for (int i = 0; i < 8 && gems().Length > 0; i++)
        {
            foreach (Gem g in gems()) g.takeDamage(new Damage { power = 1000f });
            play("wait 0.1");
        }
    }

    [Fact]
    public void firstLaunchWritesDefaultsAndKeepsAReturningPlayersProgress()
    {
        // GetTempFileName creates the file, so deleting it leaves a path with no saved prefs,
        // which makes the first start a first launch.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        start(0, prefs);
        play("wait 1.4");
        Assert.Equal("boot", Engine.sceneName);
        play("wait 0.2");
        Assert.Equal("menu", Engine.sceneName);
        Assert.Equal(1, ObscuredPrefs.GetInt("lastStage"));
        Assert.True(ObscuredPrefs.HasKey("level1") && ObscuredPrefs.HasKey("noads"));
        Assert.Equal("single", ObscuredPrefs.GetString("curWeapon"));
        ObscuredPrefs.SetInt("fuckingCry", 500);
        ObscuredPrefs.SetString("curWeapon", "triple");
        ObscuredPrefs.SetString("sidecannon", "satellite");

        // A second Program.start on the same path stands for a relaunch; the crystals, weapon and
        // side cannon written after the first launch must still be there.
        log = "";
        run(() => Program.start(prefs));
        play("wait 2");
        Assert.Equal("500", text("mainCry"));
        Assert.Equal("triple", ObscuredPrefs.GetString("curWeapon"));
        Assert.Equal("satellite", ObscuredPrefs.GetString("sidecannon"));
        File.Delete(prefs);
    }

    [Fact]
    public void mainMenuShowsCrystalsReachesTheLeaderboardAndQuitsOnEscape()
    {
        start(75);
        play("wait 2", "click HudMainmenu showLeaderboard");
        Assert.Equal("75", text("mainCry"));
        Assert.Contains("leaderboard: shown", log);
        play("key escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void levelSelectShowsStarsLocksPagesAndPlaysTheChosenLevel()
    {
        start(0, null, 3);
        // With value 2, level2 shows its first two stars and hides the third.
        ObscuredPrefs.SetInt("level2", 2);
        play("wait 2");
        LevelBar two = find<LevelBar>("level2");
        Assert.Equal(new[] { true, true, false }, two.imageStar.Select(s => s.gameObject.activeSelf));
        Assert.True(find<LevelBar>("level3").button.enabled);
        Assert.False(find<LevelBar>("level4").button.enabled);
        play("click level4 selected");
        Assert.Contains("level4 can't be pressed", log);

        // Pressing left on the first page, then right nine times (one more than needed), shows
        // both ends clamp at "1 / 8" and "8 / 8" instead of wrapping.
        play("click HudLevel pageLeft", "wait 0.3");
        Assert.Equal("1 / 8", text("page"));
        for (int i = 0; i < 9; i++) play("click HudLevel pageRight", "wait 0.3");
        Assert.Equal("8 / 8", text("page"));
        play("click HudLevel showMenu");
        // The total is 2: the two stars of level2 plus zero from level3.
        Assert.Equal("2", text("starCount"));

        play("click level2 selected", "wait 0.1");
        Assert.Equal("level 2", text("levelName"));
    }

    [Fact]
    public void upgradesCostTheirPriceStopAtMaxAndSetTheShip()
    {
        start(120);
        // With 120 crystals the first firerate upgrade costs 50 and leaves 70; the next price is
        // 100, so the second click changes neither the crystals nor the level.
        play("wait 2", "click firerate upgrade");
        Assert.Equal(70, crystals());
        Assert.Equal("firerate lv.1", text("firerateName"));
        Assert.Equal("100", text("fireratePrice"));
        play("wait 1", "click firerate upgrade");
        Assert.Equal(70, crystals());
        Assert.Equal("firerate lv.1", text("firerateName"));

        // From magnet level 4 with 1000 crystals, one click reaches the cap: the price text
        // becomes "max" and the button stops being interactable.
        ObscuredPrefs.SetInt("magnet", 4);
        ObscuredPrefs.SetInt("fuckingCry", 1000);
        play("click magnet upgrade", "wait 1");
        Assert.Equal("max", text("magnetPrice"));
        Assert.False(find<Button>("magnet").interactable);

        // These saved levels must produce an attack speed of 0.15, a damage power of 1.86 and a
        // magnet collider radius of 1.1 on the ship once the level starts.
        ObscuredPrefs.SetInt("firerate", 5);
        ObscuredPrefs.SetInt("damage", 3);
        ObscuredPrefs.SetInt("magnet", 3);
        play("click level1 selected", "wait 0.1");
        Weapon cannon = Control.instance.mainCannon;
        Assert.Equal(0.15f, cannon.attackSpeed, 4);
        Assert.Equal(1.86f, cannon.damage.power, 4);
        Assert.Equal(1.1f, Control.instance.magObj.GetComponent<SphereCollider>().radius, 4);
    }

    [Fact]
    public void aMainWeaponIsBoughtAtItsPriceSelectedAndPlayed()
    {
        start(200);
        // Buying triple takes all 200 crystals; the selected weapon's image turns green and single
        // goes back to white.
        play("wait 2", "click triple buy", "click triple select");
        Assert.Equal(0, crystals());
        Assert.Equal((Color)new Color32(0, 255, 0, 255), find<Image>("triple").color);
        Assert.Equal((Color)new Color32(255, 255, 255, 255), find<Image>("single").color);
        play("click level1 selected", "wait 0.1");
        Assert.Equal("triple", (string)Control.instance.mainCannon.code);
    }

    [Theory]
    [InlineData("railcannon", -3f)]
    [InlineData("minecannon", 1f)]
    [InlineData("widecannon", -3f)]
    [InlineData("satellite", -3f)]
    public void eachSideWeaponIsBoughtSelectedAndDamagesAGem(string code, float gemY)
    {
        // 400 crystals covers the price of every side weapon in the cases.
        start(400);
        play("wait 2", "click " + code + " buy", "click " + code + " select");
        Assert.Equal(code, ObscuredPrefs.GetString("sidecannon"));
        Assert.True(find<Button>(code + "Selected").gameObject.activeSelf);
        play("click level1 selected", "wait 2.4");
        Assert.NotNull(Control.instance.curSideCannon);
        Gem gem = gems()[0];
        // The gem is placed at x 1.2 at the case's height and stopped, so it stays put while the
        // side weapon fires at it for two seconds.
        gem.transform.position = new Vector3(1.2f, gemY, 0f);
        gem.GetComponent<Rigidbody>().velocity = Vector3.zero;
        play("wait 2");
        // Unity's overloaded == treats a destroyed gem as null, so a kill passes as well as
        // partial damage.
        Assert.True(gem == null || gem.curHP < gem.maxHP);
    }

    [Fact]
    public void noAdsStaysUnboughtWhileTheStoreAnswersUnpaid()
    {
        start();
        // While the store answers unpaid, the price text stays "1.99$" and no banner is hidden.
        play("wait 2", "click noadsBuy buy");
        Assert.Equal("1.99$", text("noadsPrice"));
        Assert.DoesNotContain("hidden", log);
        try
        {
            // answersPaid is static; the finally resets it so a failure here cannot leave later
            // tests with a paying store.
            Store.answersPaid = true;
            play("click noadsBuy buy");
        }
        finally
        {
            Store.answersPaid = false;
        }
        Assert.Equal("bought", text("noadsPrice"));
        Assert.False(find<Button>("noadsBuy").interactable);
        Assert.Contains("banner: banner hidden", log);
    }

    [Fact]
    public void playingBreaksAndSplitsGemsCollectsCrystalsAndClearSavesStars()
    {
        playLevel(10);
        bool split = false;
        // Each round touches at the x of the lowest gem (0 if none is left) and waits half a
        // second, for at most 60 rounds or until play ends; split remembers whether a level-1 gem
        // ever existed.
        for (int i = 0; i < 60 && GameManager.instance.curState == GameManager.GameState.Play; i++)
        {
            Gem target = gems().OrderBy(g => g.transform.position.y).FirstOrDefault();
            play("touch " + (target ? target.transform.position.x : 0f), "wait 0.5");
            split |= gems().Any(g => g.curDivLevel == 1);
        }
        play("wait 1.5");
        Assert.True(split);
        Assert.True(crystals() > 0);
        Assert.Equal(crystals().ToString(), text("playCry"));
        Assert.Equal("clear", find<Animator>("HudPlaymenu").lastTrigger);
        // The saved record equals the life left at the clear, the next level's key now exists,
        // lastStage moves to 11, and the leaderboard line carries the total star count followed by
        // a comma.
        Assert.Equal((int)GameManager.instance.life, ObscuredPrefs.GetInt("level10"));
        Assert.True(ObscuredPrefs.HasKey("level11"));
        Assert.Equal(11, ObscuredPrefs.GetInt("lastStage"));
        Assert.Contains("LEADERBOARD_ID reported " + DataManager.instance.getStarCount() + ",", log);
    }

    [Fact]
    public void aBetterRecordOnlyIsSaved()
    {
        start(0, null, 1);
        ObscuredPrefs.SetInt("level1", 3);
        play("wait 2", "click level1 selected", "wait 2.6");
        // Losing one life makes this clear worse than the saved 3, and the saved value must stay
        // 3.
        GameManager.instance.damage(1);
        killAll();
        play("wait 1.5");
        Assert.Equal(3, ObscuredPrefs.GetInt("level1"));
    }

    [Fact]
    public void fallenGemsCostLifeAndAFailCanBeContinuedForCrystals()
    {
        playLevel(11, 100);
        Gem[] g = gems();
        // A gem moved to y -3.95 counts as fallen; after it, life is 1 and only the first star
        // shows, and a second fallen gem leads to Fail.
        g[0].transform.position = new Vector3(-2f, -3.95f, 0f);
        play("wait 0.1");
        Assert.Equal(1, (int)GameManager.instance.life);
        Assert.Equal(new[] { true, false, false }, find<HudPlaymenu>("HudPlaymenu").star.Select(s => s.activeSelf));
        g[1].transform.position = new Vector3(-2f, -3.95f, 0f);
        play("wait 3.1");
        Assert.Equal(GameManager.GameState.Fail, GameManager.instance.curState);
        Assert.Equal("showFail", find<Animator>("HudBottommenu").lastTrigger);
        Assert.Equal("330", text("continuePrice"));

        // The continue costs 330, so with 100 crystals the click does nothing; with 400 it leaves
        // 70, sets life back to 1, resumes play and revives the ship at y -3.
        play("click HudBottommenu continueGame");
        Assert.Equal(100, crystals());
        ObscuredPrefs.SetInt("fuckingCry", 400);
        play("click HudBottommenu continueGame", "wait 1.6");
        Assert.Equal(70, crystals());
        Assert.Equal(1, (int)GameManager.instance.life);
        Assert.Equal(GameManager.GameState.Play, GameManager.instance.curState);
        Assert.False(Control.instance.isDead);
        Assert.Equal(-3f, Control.instance.transform.position.y);
    }

    [Fact]
    public void aRewardAdAfterItsIntervalPaysOnce()
    {
        playLevel(11);
        // A last reward time an hour ago makes the interval pass; clicking both reward buttons
        // pays 300 only once, hides every reward button and starts a new interval.
        ObscuredPrefs.SetString("rewardLastTime", DateTime.Now.AddHours(-1).ToString());
        killAll();
        play("wait 1.5");
        Assert.Equal("+300", text("reward1Text"));
        int before = crystals();
        play("click reward1 adRewardRequest", "click reward2 adRewardRequest");
        Assert.Equal(before + 300, crystals());
        Assert.All(HudBottommenu.instance.buttonAdReward, b => Assert.False(b.gameObject.activeSelf));
        Assert.False(tiUnityAds.instance.checkRewardTime());
    }

    [Fact]
    public void playPausesResumesAndLeavesAndTheClearMenuGoesOnOrReplays()
    {
        playLevel(1);
        // While paused a gem keeps its position for a full second; after resuming it moves again,
        // and leaving to the menu sets timeScale back to 1.
        play("click HudPlaymenu gamePause");
        Vector3 before = gems()[0].transform.position;
        play("wait 1");
        Assert.Equal(before, gems()[0].transform.position);
        play("click HudPlaymenu gameResume", "wait 0.1");
        Assert.NotEqual(before, gems()[0].transform.position);
        play("click HudPlaymenu gamePause", "click HudPlaymenu backToMain", "wait 0.1");
        Assert.Equal("menu", Engine.sceneName);
        Assert.Equal(1f, Time.timeScale);

        play("click level1 selected", "wait 2.6");
        killAll();
        // After a clear, replay reloads level 1 and nextLevel loads level 2.
        play("wait 1.5", "click HudBottommenu replay", "wait 0.1");
        Assert.Equal("level 1", text("levelName"));
        play("wait 2.6");
        killAll();
        play("wait 1.5", "click HudBottommenu nextLevel", "wait 0.1");
        Assert.Equal("level 2", text("levelName"));
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void aGemSplitsOneLevelDownUnlessAtLevelOneAndSurvivesExactlyZeroHp()
    {
        // Killing the first gem of level 19 gives exactly two gems at divLevel 2, each with 0.666
        // of the parent's scale and max HP.
        start(0, null, 19);
        play("wait 2", "click level19 selected", "wait 0.1");
        Gem gem = gems()[0];
        float scale = gem.transform.localScale.x, hp = gem.maxHP;
        gem.takeDamage(new Damage { power = 1000f });
        play("wait 0.1");
        Gem[] children = gems().Where(g => g.curDivLevel == 2).ToArray();
        Assert.Equal(2, children.Length);
        Assert.All(children, c => Assert.Equal(scale * 0.666f, c.transform.localScale.x, 4));
        Assert.All(children, c => Assert.Equal(hp * 0.666f, (float)c.curHP, 3));

        // A gem with 2 HP that takes 2 damage survives, while a gem forced to divLevel 1 dies
        // without children, so the count drops by exactly one.
        children[0].curHP = 2f;
        children[0].takeDamage(new Damage { power = 2f });
        children[1].curDivLevel = 1;
        int count = gems().Length;
        children[1].takeDamage(new Damage { power = 1000f });
        play("wait 0.1");
        Assert.True(children[0]);
        Assert.Equal(count - 1, gems().Length);
    }

    [Fact]
    public void shotsSplashPierceAndChase()
    {
        start(0, null, 19);
        play("wait 2", "click level19 selected", "wait 0.1");
        GameObject shotPrefab = Control.instance.mainCannon.attackObject;
        Gem[] g = gems();
        // A shot with splash radius 3 placed on a gem damages all of them and is then destroyed.
        GameObject splash = UnityEngine.Object.Instantiate(shotPrefab, g[0].transform.position, Quaternion.identity);
        splash.GetComponent<AttackObj>().setInfo(new Damage { power = 1f, splashRadius = 3f }, false);
        play("wait 0.04");
        Assert.All(g, gem => Assert.True(gem.curHP < gem.maxHP));
        Assert.False(splash);

        // A piercing shot survives hitting a gem and is only removed once it is moved to y 5.2.
        GameObject pierce = UnityEngine.Object.Instantiate(shotPrefab, g[1].transform.position, Quaternion.identity);
        pierce.GetComponent<AttackObj>().setInfo(new Damage { power = 1f }, true);
        play("wait 0.04");
        Assert.True(pierce);
        pierce.transform.position = new Vector3(0f, 5.2f, 0f);
        play("wait 0.04");
        Assert.False(pierce);

        // A mine spawned at (0, 1) must end up within 0.9 in x of a gem after 0.1 seconds.
        GameObject mine = UnityEngine.Object.Instantiate(Control.instance.mineCannon.GetComponent<Weapon>().attackObject, new Vector3(0f, 1f, 0f), Quaternion.identity);
        play("wait 0.1");
        Gem target = gems()[0];
        Assert.True(mine);
        Assert.True(Math.Abs(mine.transform.position.x - target.transform.position.x) < 0.9f);
    }

    [Fact]
    public void bombsPushFireAtTheShipAndFreeze()
    {
        // On level 12, hitting the bomb lowers an upper gem's x velocity by more than 0.2.
        playLevel(12);
        Gem gem = gems().First(g => g.transform.position.y > 1.9f);
        Vector3 v = gem.GetComponent<Rigidbody>().velocity;
        UnityEngine.Object.FindObjectOfType<Bomb>().takeDamage(new Damage { power = 3f });
        play("wait 0.04");
        Assert.True(gem.GetComponent<Rigidbody>().velocity.x < v.x - 0.2f);

        playLevel(4);
        Bomb fragment = UnityEngine.Object.FindObjectOfType<Bomb>();
        // With the ship's attack off, every shot on the EnemyAttack layer comes from the fragment:
        // there are missileCount of them, all moving down.
        Control.instance.attackEnable(false);
        fragment.takeDamage(new Damage { power = 3f });
        play("wait 0.04");
        AttackObj[] missiles = UnityEngine.Object.FindObjectsOfType<AttackObj>().Where(a => a.gameObject.layer == LayerMask.NameToLayer("EnemyAttack")).ToArray();
        Assert.Equal(fragment.missileCount, missiles.Length);
        Assert.All(missiles, m => Assert.True(m.GetComponent<Rigidbody>().velocity.y < 0f));

        playLevel(8);
        UnityEngine.Object.FindObjectOfType<Bomb>().takeDamage(new Damage { power = 3f });
        play("wait 0.04");
        // On level 8, after the bomb is hit, the two gems further right have frozen rotation and
        // the leftmost does not.
        Assert.Equal(new[] { false, true, true }, gems().OrderBy(g => g.transform.position.x).Select(g => g.GetComponent<Rigidbody>().freezeRotation));
    }

    [Fact]
    public void aGeneratorSpawnsEachEntryOnceAfterItsTimeInPlayOnly()
    {
        playLevel(3);
        Control.instance.attackEnable(false);
        play("wait 1.8");
        GemGen gen = UnityEngine.Object.FindObjectOfType<GemGen>();
        // Entry 1 is changed before it spawns; the test expects its divLevel of 5 to show as the
        // hp of the bomb that has no parent.
        gen.genInfo[1].divLevel = 5;
        Assert.Single(gems());
        // A 3-second pause spawns nothing; a second gem appears only after play resumes, and the
        // generator is not finished until its last entry has come out.
        play("click HudPlaymenu gamePause", "wait 3", "click HudPlaymenu gameResume", "wait 0.2");
        Assert.Equal(2, gems().Length);
        Assert.False(gen.genFinish());
        play("wait 2");
        Assert.Equal(5f, UnityEngine.Object.FindObjectsOfType<Bomb>().Single(b => b.transform.parent == null).hp);
        Assert.True(gen.genFinish());
        Assert.Equal(2, gems().Length);
    }

    [Fact]
    public void interstitialsWaitTheirIntervalAndNoAdsAndTheRateBoxComesAfterLevelSevenWithoutAnAd()
    {
        // Each case is (level, ad time an hour old, noads, interstitial expected, rate box
        // expected): the rate box shows after level 8 only when no interstitial plays, and level 7
        // shows neither.
        foreach (var (level, adOld, noads, ad, rate) in new[] { (8, false, false, false, true), (8, true, false, true, false), (8, true, true, false, true), (7, false, false, false, false) })
        {
            playLevel(level);
            if (adOld) ObscuredPrefs.SetString("adLastTime", DateTime.Now.AddHours(-1).ToString());
            ObscuredPrefs.SetBool("noads", noads);
            killAll();
            play("wait 1.5");
            Assert.Equal(ad, log.Contains("ads: video"));
            Assert.Equal(rate, log.Contains("rate box: shown"));
        }
    }

    [Fact]
    public void aVolleySpreadsThreeShotsAndSubShotsTakeTheirShareOfPower()
    {
        start();
        // Triple is selected and volleyChance is set to 1 so every shot is a volley: three main
        // shots spread left and right, plus one sub shot with half the power.
        ObscuredPrefs.SetString("curWeapon", "triple");
        play("wait 2", "click level1 selected", "wait 0.1");
        Weapon weapon = Control.instance.mainCannon;
        weapon.volleyChance = 1f;
        weapon.createAttackObject(Vector3.up);
        play("wait 0.04");
        AttackObj[] shots = UnityEngine.Object.FindObjectsOfType<AttackObj>();
        AttackObj[] main = shots.Where(s => s.damage == weapon.damage).OrderBy(s => s.GetComponent<Rigidbody>().velocity.x).ToArray();
        Assert.Equal(3, main.Length);
        Assert.True(main[0].GetComponent<Rigidbody>().velocity.x < -0.1f && main[2].GetComponent<Rigidbody>().velocity.x > 0.1f);
        AttackObj sub = shots.Single(s => s.damage != weapon.damage);
        Assert.Equal(weapon.damage.power * 0.5f, sub.damage.power, 4);
    }
}
