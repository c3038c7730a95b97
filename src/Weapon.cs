/*
 * A projectile weapon ticked by its owner. weaponUpdate fires straight up once attackSpeed seconds
 * have passed and attackEnable is on. Each attack spawns one projectile, or a three-shot volley
 * with probability volleyChance. Every projectile goes onto the stored layer and receives the
 * weapon's damage, pierce and impact effect. It is then pushed with attackObjSpeed force and
 * destroyed after attackObjLife. Fire effects play next, then every SubObjInfo entry fires its own
 * projectile, scaled from the main power.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[AddComponentMenu("GemSmash/Weapon")]
public class Weapon : MonoBehaviour
{
    [Header("stat")]
    public ObscuredString code;
    public Damage damage;
    public ObscuredBool pierce; 
    public ObscuredFloat volleyChance;
    public ObscuredFloat attackSpeed;
    /// <summary>
    /// Starts at 0, so the first tick after the game clock passes attackSpeed fires.
    /// </summary>
    float lastAttack;

    [Header("attack obj")]
    public GameObject attackObject;
    public Transform attackPos;
    public GameObject impactFX;
    public float impactFXLife;
    public ObscuredFloat attackObjSpeed;
    public ObscuredFloat attackObjLife;

    [Header("fire fx")]
    public GameObject fireFX;
    public Transform fireFxPos;
    public bool isChild;
    public float fireFxTime;

    [Header("fire fx2")]
    public ParticleSystem firefx2;

    [Header("sub obj")]
    public SubObjInfo[] subInfo;

    [Header("dead")]
    public GameObject charge;  
    public GameObject explosion;  
    public GameObject revive;

    /// <summary>
    /// The layer given to every spawned projectile. Start sets it to HumanAttack, so a setLayer
    /// call made before Start is overwritten.
    /// </summary>
    int layer;

    public bool attackEnable = true;

    void Start()
    {
        layer = LayerMask.NameToLayer("HumanAttack");
    }

    public void weaponUpdate()
    {  
        if(!attackEnable)
        {
            return;
        }
        // For example, with attackSpeed 0.16 and lastAttack 10.0, the next shot fires on the first
        // tick after 10.16 s.
        if(lastAttack + attackSpeed < Time.time)
        {
            createAttackObject(Vector3.up);
            lastAttack = Time.time;
        }
    }

    public void createAttackObject(Vector3 shootDir)
    {
        if(attackObject == null)
        {
            return;
        }
        //volley
        bool volley = false;
        if(volleyChance > 0)
        {
            // Random.value lies in [0, 1], so a chance of 1 or more always volleys.
            if(Random.value <= volleyChance)
            {
                volley = true;
            }
        }
        int vc = volley ? 3 : 1;
        // A volley is three shots at -6, 0 and +6 degrees around the z axis.
        float startAngle = volley ? -6 : 0;

        //main
        for(int i=0; i<vc; i++)
        {
            // startAngle + i * 6 steps through the spread one shot at a time. A single shot gets
            // angle 0.
            Quaternion rotation = Quaternion.Euler(0, 0, startAngle + i * 6);
            Vector3 dir = rotation * shootDir;

            GameObject go = Instantiate(attackObject, attackPos.position, Quaternion.identity);
            // The layer is set at spawn, before any contact, so AttackObj chooses the correct
            // splash mask.
            go.layer = layer;
            // Damage is a class, so every shot shares this one object, and later changes to damage
            // also reach projectiles already in flight.
            go.GetComponent<AttackObj>().setInfo(damage, pierce, impactFX, impactFXLife);
            go.transform.localRotation = Quaternion.LookRotation(dir);
            // This applies a force rather than setting a velocity, so the resulting speed depends
            // on the prefab's Rigidbody mass.
            go.GetComponent<Rigidbody>().AddForce(dir * attackObjSpeed);
            Destroy(go, attackObjLife);
        }

        if(fireFX)
        {
            if(isChild)
            {
                // With isChild, the effect is parented to fireFxPos and moves with it. Otherwise
                // it stays where it was spawned.
                GameObject fx = Instantiate(fireFX, fireFxPos);
                fx.transform.localRotation = Quaternion.LookRotation(shootDir);
                // A fireFxTime of 0 or less leaves the effect for this code never to destroy.
                if(fireFxTime > 0)
                {
                    Destroy(fx, fireFxTime);
                }
            }
            else
            {
                GameObject fx = Instantiate(fireFX, fireFxPos.position, Quaternion.identity);
                fx.transform.localRotation = Quaternion.LookRotation(shootDir);
                if(fireFxTime > 0)
                {
                    Destroy(fx, fireFxTime);
                }
            }
        }
        if(firefx2)
        {
            firefx2.Play();
        }

        // Sub shots take the unrotated direction plus their own angle, so a volley does not spread
        // them.
        createSubObj(shootDir);
    }

    public void setLayer(int l)
    {
        layer = l;
    }

    public int getLayer()
    {
        return layer;
    }

    void createSubObj(Vector3 shootDir)
    {
        for(int i=0; i<subInfo.Length; i++)
        {
            SubObjInfo s = subInfo[i];
            // Sub shots rotate around z, as the main volley does.
            Quaternion rotation = Quaternion.Euler(0, 0, s.fireAngle);
            Vector3 dir = rotation * shootDir;
            GameObject go = Instantiate(s.attackObject, s.attackPos.position, Quaternion.identity);
            go.layer = layer;
            // The entry's single Damage object is rewritten on each shot, and every projectile
            // from this entry holds that same object.
            s.damage.power = damage.power * s.mainDamagePer;
            go.GetComponent<AttackObj>().setInfo(s.damage, s.pierce, s.impactFX, s.impactFXLife);
            go.transform.localRotation = Quaternion.LookRotation(dir);
            go.GetComponent<Rigidbody>().AddForce(dir * s.attackObjSpeed);
            Destroy(go, s.attackObjLife);

            if(s.fireFX)
            {
                //fireFX
                if(s.isChild)
                {
                    GameObject fx = Instantiate(s.fireFX, s.fireFxPos);
                    Destroy(fx, s.fireFxTime);
                }
                else
                {
                    GameObject fx = Instantiate(s.fireFX, s.fireFxPos.position, Quaternion.identity);
                    Destroy(fx, s.fireFxTime);
                }
            }
        }
    }
}
