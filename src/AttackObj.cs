/*
 * Projectile behaviour: Weapon or WideCannon spawns it, setInfo or direct field writes give it its
 * damage, and on each trigger contact it applies that damage, spawns an optional impact effect and
 * usually destroys itself. Chasing projectiles instead steer each frame toward a Gem and remove
 * themselves once no target exists. Splash damage picks victims by a mask chosen from the
 * projectile's own layer, so the layer must be set before any contact.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("GemSmash/AttackObject")]
public class AttackObj : MonoBehaviour
{
    [Header("damage info")]
    public Damage damage;
    public bool pierce;
    public GameObject impactFX;
    public float impactFXLife;

    public enum MovingType
    {
        None,
        Chasing
    }
    public MovingType mtype = MovingType.None;
    public float chaseSpeed;

    [Header("sound")]
    public AudioClip impactSnd;
    public float impactSndVol;

    GameObject target;

    void Start()
    {
        // A chaser aims at a Gem, found as RailCannon finds one.
        if(mtype == MovingType.Chasing)
        {
            Gem gem = FindObjectOfType<Gem>();
            if(gem)
            {
                target = gem.gameObject;
            }
        }
    }

    void Update()
    {
        if(mtype == MovingType.Chasing)
        {
            if(target)
            {
                Vector3 tp = target.transform.position;
                // The target point is pinned to y = 1, so the chaser homes in the plane at that
                // height rather than toward the Gem's own height.
                tp.y = 1f;
                transform.position = Vector3.MoveTowards(transform.position, tp, chaseSpeed * Time.deltaTime);
            }
            else
            {
                // With no Gem found in Start, or once that Gem is destroyed, a chaser removes
                // itself.
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(impactFX)
        {
            GameObject fx = Instantiate(impactFX, transform.position, Quaternion.identity);
            if(impactFXLife > 0)
            {
                Destroy(fx, impactFXLife);
            }
        }

        // Splash damages every BaseObj on the opposing layer within the radius, including other.
        // Without splash, only the touched collider is damaged.
        if(damage.splashRadius > 0)
        {
            bool en = false;
            // Projectiles on the EnemyAttack layer splash Human objects. Any other layer, such as
            // the HumanAttack layer Weapon assigns, splashes Enemy objects.
            if(gameObject.layer == LayerMask.NameToLayer("EnemyAttack"))
            {
                en = true;
            }
            int layer = 0;
            if(en)
            {
                layer = 1 << LayerMask.NameToLayer("Human");
            }
            else
            {
                layer = 1 << LayerMask.NameToLayer("Enemy");
            }
            Collider[] hits = Physics.OverlapSphere(transform.position, damage.splashRadius, layer);
            for(int i=0; i<hits.Length; i++)
            {
                if(hits[i].GetComponent<BaseObj>())
                {
                    hits[i].GetComponent<BaseObj>().takeDamage(damage);
                }
            }
        }
        else
        {
            if(other.GetComponent<BaseObj>())
            {
                other.GetComponent<BaseObj>().takeDamage(damage);
            }
        }

        // A pierce shot survives hitting a BaseObj. Touching anything without one, such as a wall
        // trigger, always destroys it.
        if(other.GetComponent<BaseObj>())
        {
            if(pierce == false)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void setInfo(Damage d, bool isPierce, GameObject impactfx, float fxLife)
    {
        damage = d;
        pierce = isPierce;
        // A null effect or a life of 0 or less leaves the prefab's own values in place.
        if(impactfx)
        {
            impactFX = impactfx;
        }
        if(fxLife > 0)
        {
            impactFXLife = fxLife;
        }
    }

    public void setInfo(Damage d, bool isPierce)
    {
        damage = d;
        pierce = isPierce;
    }
}
