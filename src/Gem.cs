/*
 * Enemy gem that splits into smaller copies when its HP drops below zero, until it reaches level
 * 1, where it is only destroyed. Its HP and scale come from its level: each level below
 * maxDivisionLevel multiplies both by 0.666. setStat records the original values that init later
 * restores, so setStat must run before init. Wall and top collisions push it back inward and clamp
 * its speed, and setFreeze briefly halts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Gem : BaseObj
{
    private static int maxDivisionLevel = 8;
    public static float maxSpeed = 9.5f;
    [Header("gem info")]
    public ObscuredInt curDivLevel;
    public ObscuredFloat maxHP;
    public ObscuredFloat curHP;

    public ObscuredFloat maxScale;
    public ObscuredFloat curScale;

    public GameObject fragment;

    public bool noFallWhenStart;
    public bool initOnAwake;
    public bool divideExplosion;

    /// <summary>
    /// Captured by setStat before shrinking, so init can rebuild a full-level gem.
    /// </summary>
    private float oriHP;
    private float oriScale;
    private float oriExposion;

    [Header("child")]
    public Transform[] genPos;


    private Rigidbody rigid;
    /// <summary>
    /// Set once splitting starts, so a second lethal hit before the deferred Destroy does not split
    /// it again.
    /// </summary>
    private bool divide = false;
    Coroutine freezeCoroutine;

    private bool isFreeze;
    
    void Awake()
    {
        rigid = GetComponent<Rigidbody>();

        //set random torque when start;
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        rigid.AddTorque(Random.Range(0f, 5f), Random.Range(0f, 5f), Random.Range(0f, 5f));
        
        Vector3 v = transform.position;
        v.z = 0;
        transform.position = v;

        if (initOnAwake)
        {
        	// Example: at level 6 the loop runs twice, so maxHP becomes maxHP × 0.666², about
        	// 0.444 × maxHP.
        	for (int i = 0, iL = maxDivisionLevel - curDivLevel; i < iL;  ++i)
        	{
            	maxHP *= 0.666f;
            	maxScale *= 0.666f;
        	}
        }

        curHP = maxHP;
        curScale = maxScale;

        transform.localScale = new Vector3(curScale, curScale, curScale);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Pushes down and away from the side wall, then caps the speed that the push may add.
        if (collision.gameObject.tag == "lwall")
        {
            rigid.AddForce(new Vector3(1, -1, 0) * 25);
            limitSpeed();
        }
        else if (collision.gameObject.tag == "rwall")
        {
            rigid.AddForce(new Vector3(-1, -1, 0) * 25);
            limitSpeed();
        }
        else if (collision.gameObject.tag == "top")
        {
            rigid.AddForce(new Vector3(0, -1, 0) * 80);
            limitSpeed();
        }
    }

    public override void takeDamage(Damage d)
    {
        curHP -= d.power;

        // Strictly below zero, so a hit that leaves exactly 0 HP only nudges the gem.
        if (curHP < 0)
        {
            if (curDivLevel > 1 && !divide)
            {
                // Integer Random.Range excludes the upper bound, so a crystal spawns with 1-in-2
                // odds.
                divide = true;
                
                // 크리스탈 생성
                if (Random.Range(0, 2) == 1)
                    ItemManager.instance.genCry(1, curDivLevel + 1, transform.position);

                // 폭발을 동반한 분열
                if (divideExplosion)
                {
                    // Pushes every Enemy-layer body within radius 2 outward with an impulse.
                    int layerMask = 1 << LayerMask.NameToLayer("Enemy");
                    Collider[] colliders = Physics.OverlapSphere(transform.position, 2, layerMask);
                    foreach (Collider collider in colliders)
                    {
                        Rigidbody rigid = collider.GetComponent<Rigidbody>();
                        if (rigid)
                        {
                            rigid.AddExplosionForce(3, transform.position, 2, 0, ForceMode.Impulse);
                        }
                    }
                }

                // 분리
                for (int i = 0; i < genPos.Length; i++)
                {
                    // The clone's Awake runs here, and the lines below then overwrite its level,
                    // scale and HP. Each child is one level lower, with 0.666 of this gem's scale
                    // and max HP.
                    var go = Instantiate(this.gameObject, genPos[i].position, Quaternion.identity);
                    go.GetComponent<Gem>().curDivLevel = curDivLevel - 1;
                    float newScale = transform.localScale.x * 0.666f;
                    go.transform.localScale = new Vector3(newScale, newScale, newScale);

                    go.GetComponent<Gem>().maxHP = maxHP * 0.666f; // scale에 따라 hp를 변화시키는 식.
                    go.GetComponent<Gem>().curHP = go.GetComponent<Gem>().maxHP;

                    // Children are thrown along each spawn point's right axis and kept in the z=0
                    // plane.
                    Vector3 dir = genPos[i].right;
                    dir.z = 0;
                    go.GetComponent<Rigidbody>().AddForce(dir * 30);
                }


                // Fragment size grows with level; for example, level 8 gives scale 0.8.
                float scale = curDivLevel * 0.1f;
                var fragd = Instantiate(fragment, transform.position, Quaternion.identity);
                fragd.transform.localScale = new Vector3(scale, scale, scale);
            }

            // Runs whether or not the gem split, so a level-1 gem just vanishes.
            Destroy(gameObject);
        }
        else
        {
            rigid.AddForce(Vector3.up * 2);
        }
    }

    public void setStat()
    {
        oriHP = maxHP;
        oriScale = maxScale;

        for (int i = 0, iL = maxDivisionLevel - curDivLevel; i < iL; ++i)
        {
            maxHP *= 0.666f;
            maxScale *= 0.666f;
        }

        curHP = maxHP;
        curScale = maxScale;

        transform.localScale = new Vector3(curScale, curScale, curScale);
    }
    
    public void init()
    {
        // Resets to the top level, so setStat's loop runs zero times and the original stats apply.
        curDivLevel = maxDivisionLevel;
        maxHP = oriHP;
        maxScale = oriScale;

        setStat();
    }

    public void setFreeze()
    {
        // Stopping the running freeze restarts the timer instead of stacking two coroutines.
        if (isFreeze == true)
        {
            StopCoroutine(freezeCoroutine); // 이전 Freeze 종료
        }
        freezeCoroutine = StartCoroutine("onFreeze"); // 새 Freeze 코루틴
    }

    IEnumerator onFreeze()
    {
        isFreeze = true;

        rigid.velocity = Vector3.zero;

        rigid.freezeRotation = true;
        // Rotation stays locked for 0.5 s; after 5 more seconds, a small downward push restarts
        // motion.
        yield return new WaitForSeconds(0.5f);

        rigid.freezeRotation = false;
        yield return new WaitForSeconds(5);
        rigid.AddForce(new Vector3(0, -5, 0));

        isFreeze = false;
    }

    public void limitSpeed()
    {
        if (rigid.velocity.magnitude > maxSpeed)
        {
            // Keeps the direction and only shortens the velocity to maxSpeed.
            rigid.velocity = Vector3.ClampMagnitude(rigid.velocity, Gem.maxSpeed);
        }
    }
}
