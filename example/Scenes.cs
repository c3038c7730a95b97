// Plays Unity's part for the game: the project's layers and collision matrix, its prefabs and its
// scenes, built in code. Effects and art are blank placeholder objects.
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Scenes
{
    static GameObject effect, shotPrefab, crystalPrefab, gemPrefab, shipPrefab;
    static GameObject[] levels = new GameObject[64];

    public static void setup()
    {
        if (LayerMask.NameToLayer("Human") < 0) LayerMask.names.AddRange(new[] { "", "", "Human", "HumanAttack", "Enemy", "EnemyAttack", "Item" });
        string[,] apart = { { "Human", "HumanAttack" }, { "HumanAttack", "HumanAttack" }, { "HumanAttack", "Item" }, { "HumanAttack", "EnemyAttack" },
            { "EnemyAttack", "Enemy" }, { "EnemyAttack", "EnemyAttack" }, { "EnemyAttack", "Item" }, { "Enemy", "Enemy" }, { "Enemy", "Human" }, { "Enemy", "Item" }, { "Item", "Item" } };
        for (int i = 0; i < apart.GetLength(0); i++) Physics.IgnoreLayerCollision(layer(apart[i, 0]), layer(apart[i, 1]));

        effect = make("effect", null, Vector3.zero);
        shotPrefab = shot("shot", AttackObj.MovingType.None);
        crystalPrefab = make("crystal", null, Vector3.zero, typeof(Crystal), typeof(Rigidbody), typeof(SphereCollider));
        crystalPrefab.layer = layer("Item");
        crystalPrefab.GetComponent<Crystal>().impact = effect;
        trigger(crystalPrefab, 0.15f);
        gemPrefab = gem(null, Vector3.zero, 8);
        shipPrefab = ship();
        for (int n = 1; n <= 64; n++) levels[n - 1] = level(n);

        Engine.scenes["boot"] = boot;
        Engine.scenes["menu"] = menu;
        Engine.scenes["play"] = play;
    }

    /// <summary>Makes an object with its components: a prefab outside a scene build, a scene object inside one.</summary>
    static GameObject make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static int layer(string name) { return LayerMask.NameToLayer(name); }

    static void trigger(GameObject go, float radius)
    {
        go.GetComponent<SphereCollider>().radius = radius;
        go.GetComponent<SphereCollider>().isTrigger = true;
    }

    // ---- prefabs ----

    static GameObject shot(string name, AttackObj.MovingType type)
    {
        GameObject go = make(name, null, Vector3.zero, typeof(AttackObj), typeof(Rigidbody), typeof(SphereCollider));
        go.layer = layer("HumanAttack");
        go.GetComponent<AttackObj>().mtype = type;
        go.GetComponent<AttackObj>().chaseSpeed = 4f;
        trigger(go, 0.1f);
        return go;
    }

    static GameObject gem(Transform parent, Vector3 position, int divLevel)
    {
        GameObject go = make("gem", parent, position, typeof(Gem), typeof(Rigidbody), typeof(SphereCollider));
        Gem g = go.GetComponent<Gem>();
        g.curDivLevel = divLevel;
        g.maxHP = 60f;
        g.maxScale = 3f;
        g.initOnAwake = true;
        g.fragment = effect;
        g.genPos = new[] { make("genLeft", go.transform, new Vector3(-0.5f, 0f, 0f)).transform, make("genRight", go.transform, new Vector3(0.5f, 0f, 0f)).transform };
        g.genPos[0].localRotation = Quaternion.Euler(0f, 180f, 0f);
        return go;
    }

    static GameObject bomb(Transform parent, Vector3 position, Bomb.BombType type)
    {
        GameObject go = make("bomb" + type, parent, position, typeof(Bomb), typeof(SphereCollider));
        go.layer = layer("Enemy");
        Bomb b = go.GetComponent<Bomb>();
        b.type = type;
        b.hp = 2f;
        b.explosion = effect;
        b.missile = shotPrefab;
        b.missileCount = 3;
        return go;
    }

    static GameObject weapon(string code, float volleyChance, bool sub)
    {
        GameObject go = make(code, null, Vector3.zero, typeof(Weapon));
        Weapon w = go.GetComponent<Weapon>();
        w.code = code;
        w.volleyChance = volleyChance;
        w.attackObject = shotPrefab;
        w.attackPos = make("attackPos", go.transform, new Vector3(0f, 0.3f, 0f)).transform;
        w.attackObjSpeed = 400f;
        w.attackObjLife = 2f;
        w.charge = effect;
        w.explosion = effect;
        w.revive = effect;
        if (sub) w.subInfo = new[] { new SubObjInfo { damage = new Damage(), mainDamagePer = 0.5f, attackObject = shotPrefab, attackPos = w.attackPos, fireAngle = 30f, attackObjSpeed = 400f, attackObjLife = 2f } };
        return go;
    }

    static GameObject ship()
    {
        GameObject go = make("ship", null, Vector3.zero, typeof(Control), typeof(SphereCollider));
        go.layer = layer("Human");
        go.tag = "user";
        go.GetComponent<SphereCollider>().radius = 0.3f;
        Control c = go.GetComponent<Control>();
        c.main = new[] { weapon("single", 0f, false), weapon("triple", 0.3f, true) };
        c.mainPos = make("mainPos", go.transform, new Vector3(0f, 0.3f, 0f)).transform;
        c.magObj = make("magnet", go.transform, Vector3.zero, typeof(SphereCollider));
        c.magObj.tag = "mag";
        c.magObj.layer = layer("Human");
        trigger(c.magObj, 0f);

        GameObject beam = make("beam", null, Vector3.zero, typeof(MyBeam), typeof(LineRenderer), typeof(BoxCollider));
        beam.layer = layer("HumanAttack");
        beam.GetComponent<BoxCollider>().isTrigger = true;
        beam.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 12f);
        beam.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 6f);
        beam.GetComponent<MyBeam>().start = make("start", beam.transform, Vector3.zero).transform;
        beam.GetComponent<MyBeam>().end = make("end", beam.transform, new Vector3(0f, 0f, 12f)).transform;
        beam.GetComponent<MyBeam>().d.power = 5f;
        c.railCannon = make("railcannon", null, Vector3.zero, typeof(RailCannon), typeof(Rigidbody));
        c.railCannon.GetComponent<RailCannon>().beam = beam;
        c.railCannon.GetComponent<RailCannon>().fireRate = 1f;

        c.mineCannon = weapon("minecannon", 0f, false);
        Weapon mine = c.mineCannon.GetComponent<Weapon>();
        mine.attackObject = shot("mine", AttackObj.MovingType.Chasing);
        mine.attackSpeed = 1.5f;
        mine.attackObjSpeed = 0f;
        mine.attackObjLife = 5f;
        mine.damage.power = 2f;
        mine.damage.splashRadius = 1f;

        c.wideCannon = make("widecannon", null, Vector3.zero, typeof(WideCannon));
        WideCannon wide = c.wideCannon.GetComponent<WideCannon>();
        wide.bullet = shotPrefab;
        wide.left = make("left", c.wideCannon.transform, new Vector3(-0.3f, 0f, 0f)).transform;
        wide.right = make("right", c.wideCannon.transform, new Vector3(0.3f, 0f, 0f)).transform;

        c.satellite = make("satellite", null, Vector3.zero);
        GameObject orbiter = make("orbiter", c.satellite.transform, new Vector3(1.2f, 0f, 0f), typeof(Satellite), typeof(SphereCollider));
        orbiter.layer = layer("HumanAttack");
        trigger(orbiter, 0.2f);
        orbiter.GetComponent<Satellite>().anchor = c.satellite.transform;
        orbiter.GetComponent<Satellite>().d.power = 1f;
        return go;
    }

    /// <summary>Level n: gems above the ship whose division level grows with n, and now and then a generator, a bomb or a random gem.</summary>
    static GameObject level(int n)
    {
        GameObject root = make("level" + n, null, Vector3.zero);
        int divLevel = 1 + (n - 1) / 9, count = n == 1 ? 1 : 1 + n % 3;
        for (int i = 0; i < count; i++) gem(root.transform, new Vector3((i - (count - 1) / 2f) * 2f, 2f, 0f), divLevel);
        if (n % 3 == 0)
        {
            GemGen gen = make("gemGen", root.transform, Vector3.zero, typeof(GemGen)).GetComponent<GemGen>();
            gen.genFX = effect;
            gen.genInfo = new[]
            {
                new GenInfo { genpos = make("genGem", gen.transform, new Vector3(-1f, 3f, 0f)).transform, time = 2f, gem = gemPrefab, divLevel = divLevel },
                new GenInfo { genpos = make("genBomb", gen.transform, new Vector3(1f, 3f, 0f)).transform, time = 4f, gem = bomb(null, Vector3.zero, Bomb.BombType.Wave), divLevel = 2 },
            };
        }
        if (n % 4 == 0) bomb(root.transform, new Vector3(1.5f, 0.5f, 0f), (Bomb.BombType)(n / 4 % 3));
        if (n % 5 == 0) make("randomGem", root.transform, Vector3.zero, typeof(RandomGem)).GetComponent<RandomGem>().gems = new[] { gem(null, Vector3.zero, 2), gem(null, Vector3.zero, 3) };
        return root;
    }

    // ---- scenes ----

    static void camera()
    {
        make("Main Camera", null, Vector3.zero, typeof(Camera)).tag = "MainCamera";
    }

    static GameObject hud(string name, Type type, Transform parent = null)
    {
        return make(name, parent, Vector3.zero, typeof(RectTransform), type, typeof(Animator));
    }

    static Text text(string name, Transform parent)
    {
        return make(name, parent, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
    }

    static Button button(string name, Transform parent)
    {
        return make(name, parent, Vector3.zero, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
    }

    static void boot()
    {
        camera();
        make("DataManager", null, Vector3.zero, typeof(DataManager), typeof(tiUnityAds), typeof(TIAdmob), typeof(tiBilling)).GetComponent<DataManager>().selectedLevel = 1;
        make("FirstInit", null, Vector3.zero, typeof(FirstInit));
    }

    static void menu()
    {
        camera();
        GameObject main = hud("HudMainmenu", typeof(HudMainmenu));
        main.GetComponent<HudMainmenu>().textCry = text("mainCry", main.transform);

        GameObject select = hud("HudLevel", typeof(HudLevel));
        select.GetComponent<Animator>().events["hide"] = ("activeFalse", 0.3f);
        HudLevel hl = select.GetComponent<HudLevel>();
        hl.textStarCount = text("starCount", select.transform);
        hl.textPage = text("page", select.transform);
        hl.anchor = (RectTransform)make("pages", select.transform, Vector3.zero, typeof(RectTransform)).transform;
        for (int i = 1; i <= 64; i++)
        {
            GameObject go = make("level" + i, hl.anchor, Vector3.zero, typeof(RectTransform), typeof(LevelBar), typeof(Image), typeof(Button));
            ((RectTransform)go.transform).anchoredPosition = new Vector2(1000 * ((i - 1) / 8), 0f);
            LevelBar bar = go.GetComponent<LevelBar>();
            bar.index = i;
            bar.textLevel = text("level" + i + "Text", go.transform);
            bar.imageBar = go.GetComponent<Image>();
            bar.button = go.GetComponent<Button>();
            bar.imageStar = new Image[3];
            for (int s = 0; s < 3; s++) bar.imageStar[s] = make("level" + i + "Star" + (s + 1), go.transform, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        }

        GameObject upgrade = hud("HudUpgrade", typeof(HudUpgrade));
        upgrade.GetComponent<Animator>().events["hide"] = ("activeFalse", 0.3f);
        upgrade.GetComponent<HudUpgrade>().textCry = text("upgradeCry", upgrade.transform);
        foreach (var (code, maxlv) in new[] { ("firerate", 10), ("damage", 10), ("magnet", 5) })
        {
            GameObject go = hud(code, typeof(UpgradeBar), upgrade.transform);
            go.AddComponent<Button>();
            go.GetComponent<Animator>().events["up"] = ("upFinish", 0.5f);
            UpgradeBar bar = go.GetComponent<UpgradeBar>();
            bar.code = code;
            bar.upName = code;
            bar.maxlv = maxlv;
            bar.priceIndex = new int[maxlv];
            for (int l = 0; l < maxlv; l++) bar.priceIndex[l] = 50 * (l + 1);
            bar.buttonUp = go.GetComponent<Button>();
            bar.textName = text(code + "Name", go.transform);
            bar.textPrice = text(code + "Price", go.transform);
            bar.upArrow = make(code + "Arrow", go.transform, Vector3.zero);
        }
        foreach (var (type, code, price) in new[] { (typeof(WeaponBar), "single", 0), (typeof(WeaponBar), "triple", 200), (typeof(SideWeaponBar), "railcannon", 300),
            (typeof(SideWeaponBar), "minecannon", 300), (typeof(SideWeaponBar), "widecannon", 200), (typeof(SideWeaponBar), "satellite", 400) })
        {
            GameObject go = make(code, upgrade.transform, Vector3.zero, typeof(RectTransform), type, typeof(Image));
            MonoBehaviour bar = go.GetComponent<MonoBehaviour>();
            object[] values = { (ObscuredString)code, (ObscuredInt)price, go.GetComponent<Image>(), button(code + "Buy", go.transform),
                button(code + "Select", go.transform), button(code + "Selected", go.transform), text(code + "Price", go.transform) };
            string[] fields = { "code", "price", "imgaeBG", "buttonBuy", "buttonSelect", "buttonSelected", "textPrice" };
            for (int f = 0; f < fields.Length; f++) type.GetField(fields[f]).SetValue(bar, values[f]);
        }

        GameObject noAds = make("NoAds", null, Vector3.zero, typeof(RectTransform), typeof(NoAds));
        noAds.GetComponent<NoAds>().buttonBuy = button("noadsBuy", noAds.transform);
        noAds.GetComponent<NoAds>().buttonRestore = button("noadsRestore", noAds.transform);
        noAds.GetComponent<NoAds>().textPrice = text("noadsPrice", noAds.transform);
    }

    static void play()
    {
        camera();
        GameObject playMenu = hud("HudPlaymenu", typeof(HudPlaymenu));
        HudPlaymenu pm = playMenu.GetComponent<HudPlaymenu>();
        pm.textLevel = text("levelName", playMenu.transform);
        pm.textCry = text("playCry", playMenu.transform);
        pm.damageEffect = effect;
        pm.star = new GameObject[3];
        pm.effectPos = new Transform[3];
        for (int s = 0; s < 3; s++)
        {
            pm.star[s] = make("star" + (s + 1), playMenu.transform, new Vector3(s - 1f, 4.5f, 0f), typeof(RectTransform), typeof(Image));
            pm.effectPos[s] = pm.star[s].transform;
        }

        GameObject bottomMenu = hud("HudBottommenu", typeof(HudBottommenu));
        HudBottommenu bm = bottomMenu.GetComponent<HudBottommenu>();
        bm.textContinuePrice = text("continuePrice", bottomMenu.transform);
        bm.buttonAdReward = new[] { button("reward1", bottomMenu.transform), button("reward2", bottomMenu.transform) };
        bm.textReward = new[] { text("reward1Text", bottomMenu.transform), text("reward2Text", bottomMenu.transform) };
        bm.rewardEffect = effect;

        make("ItemManager", null, Vector3.zero, typeof(ItemManager)).GetComponent<ItemManager>().cry = crystalPrefab;
        GameManager gm = make("GameManager", null, Vector3.zero, typeof(GameManager)).GetComponent<GameManager>();
        gm.player = shipPrefab;
        gm.level = levels;
        gm.playUI = pm;
        gm.bottomUI = bm;

        wall("lwall", new Vector3(-3.5f, 0f, 0f), new Vector3(1f, 20f, 1f));
        wall("rwall", new Vector3(3.5f, 0f, 0f), new Vector3(1f, 20f, 1f));
        wall("top", new Vector3(0f, 5.5f, 0f), new Vector3(10f, 1f, 1f));
        wall("floor", new Vector3(0f, -4.2f, 0f), new Vector3(10f, 0.4f, 1f)).AddComponent<FallCheck>().collEffect = effect;
        wall("bottom", new Vector3(0f, -5.5f, 0f), new Vector3(10f, 1f, 1f)).GetComponent<BoxCollider>().isTrigger = true;
    }

    static GameObject wall(string name, Vector3 position, Vector3 size)
    {
        GameObject go = make(name, null, position, typeof(BoxCollider));
        go.tag = name;
        go.GetComponent<BoxCollider>().size = size;
        return go;
    }
}
