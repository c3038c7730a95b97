/*
 * The player ship singleton. init reads saved choices and upgrade levels to spawn the main cannon
 * and an optional side cannon, and to set fire interval, power and magnet reach. Update moves the
 * ship by touch drags and ticks the main cannon and any side cannon that carries a Weapon. Each
 * hit costs one unit through GameManager, whatever the Damage says. On death the ship drops its
 * side cannon, plays the main cannon's charge and explosion prefabs, and then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Control : BaseObj
{
    /// <summary>
    /// Set in Awake. Crystal and RailCannon read it to find the ship's position.
    /// </summary>
    public static Control instance = null;
    
    [Header("main")]
    public GameObject[] main;
    public Weapon mainCannon;
    public Transform mainPos;

    [Header("side")]
    public GameObject curSideCannon;
    public GameObject railCannon;
    public GameObject mineCannon;
    public GameObject wideCannon;
    public GameObject satellite;

    [Header("magnet")]
    public GameObject magObj;

    void Awake ()
    {
        instance = this;
    }

    public void init()
    {
        string curWeapon = ObscuredPrefs.GetString("curWeapon");
        // The first prefab whose Weapon code equals the saved code is spawned under mainPos at
        // zero offset, and it becomes mainCannon.
        for(int i=0; i<main.Length; i++)
        {
            if((ObscuredString)curWeapon == main[i].GetComponent<Weapon>().code)
            {
                GameObject mc = Instantiate(main[i], mainPos);
                mc.transform.localPosition = Vector3.zero;
                mainCannon = mc.GetComponent<Weapon>();
                break;
            }
        }
        // Each firerate level cuts 0.01 s from a 0.2 s interval, capped at 0.1. For example, level
        // 4 gives 0.16 s, and level 15 gives 0.1 s.
        ObscuredFloat frBonus = 0.01f * ObscuredPrefs.GetInt("firerate");
        if(frBonus > 0.1f) 
        {
            frBonus = 0.1f;
        }
        mainCannon.attackSpeed = 0.2f - frBonus;

        // Each damage level adds 0.02 to a base of 1.8, capped at 0.2, so power ranges from 1.8 to
        // 2.0.
        ObscuredFloat dpBonus = 0.02f * ObscuredPrefs.GetInt("damage");
        if(dpBonus > 0.2f)
        {
            dpBonus = 0.2f;
        }
        mainCannon.damage.power = 1.8f + dpBonus;

        ObscuredFloat mgBonus = 0.1f * ObscuredPrefs.GetInt("magnet");
        if(mgBonus > 0.5f)
        {
            mgBonus = 0.5f;
        }
        // At magnet level 0 the radius is 0 and the pull speed is 0.5. Level 3 gives a bonus of
        // 0.3, a radius of 0.8 + 0.3 = 1.1 and a speed of 0.5 + 0.9 = 1.4. Level 5 or more caps at
        // a radius of 1.3 and a speed of 2.0.
        float mgBase = mgBonus > 0 ? 0.8f : 0;
        magObj.GetComponent<SphereCollider>().radius = mgBase + mgBonus;
        GameManager.instance.magSpeed = 0.5f + (mgBonus * 3f);

        string sideCannon = ObscuredPrefs.GetString("sidecannon");
        if(sideCannon == "railcannon")
        {
            // Unlike the other side cannons, the rail cannon is not parented to the ship. It
            // follows the ship by setting its own Rigidbody velocity.
            curSideCannon = Instantiate(railCannon, transform.position, Quaternion.identity);
        }
        else if(sideCannon == "minecannon")
        {
             curSideCannon = Instantiate(mineCannon, transform);
        }
        else if (sideCannon == "widecannon")
        {
             curSideCannon = Instantiate(wideCannon, transform);
        }
        else if(sideCannon == "satellite")
        {
             curSideCannon = Instantiate(satellite, transform);
        }
    }

    void Update ()
    {
        if(isDead)
        {
            return;
        }
        for(int i=0; i<Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            switch(t.phase)
            {
                case TouchPhase.Began:
                Debug.Log("touch");
                break;

                case TouchPhase.Moved:
                // A drag puts the ship under the touch's world x, while y and z are pinned to -3
                // and 0.
                Vector3 pos = Camera.main.ScreenToWorldPoint(t.position);
                pos.y = -3f;
                pos.z = 0f;
                transform.position = pos;
                break;
                
                case TouchPhase.Ended:
                break;
            }
        }
        if(mainCannon)
        {
            mainCannon.weaponUpdate();
        }
        if(curSideCannon && curSideCannon.GetComponent<Weapon>())
        {
            curSideCannon.GetComponent<Weapon>().weaponUpdate();
        }
    }
    
    public override void dead()
    {
        isDead = true;
        if(curSideCannon)
        {
            Destroy(curSideCannon);
        }
        // The coroutine is started by name, so this string must match the onDead method.
        StartCoroutine("onDead");
    }

    IEnumerator onDead()
    {
        // mainCannon supplies the charge and explosion prefabs. The 2.5 s wait separates the
        // charge effect from the explosion and removal.
        Instantiate(mainCannon.charge, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2.5f);
        Instantiate(mainCannon.explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void attackEnable(bool e)
    {
        if(mainCannon)
        {
            mainCannon.attackEnable = e;
        }
        if(curSideCannon && curSideCannon.GetComponent<Weapon>())
        {
            curSideCannon.GetComponent<Weapon>().attackEnable = e;
        }
    }
    
    public void revive()
    {
        Instantiate(mainCannon.revive, transform.position, Quaternion.identity);
        // Reviving replays the effect and re-enables firing. It neither clears isDead nor rebuilds
        // the side cannon.
        attackEnable(true);
    }

    public override void takeDamage (Damage d)
    {
        GameManager.instance.damage(1);
    }
}
