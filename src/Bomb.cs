/*
 * An obstacle that, once its hp drops below zero, spawns an explosion effect, runs one of three
 * burst behaviours chosen by type, and then destroys itself. Wave pushes nearby enemy-layer
 * rigidbodies outward, Fragment fires missileCount missiles toward the player in a spread, and Ice
 * freezes nearby gems. Setting isDead on the first burst turns later hits into no-ops, so the
 * burst runs only once even if more damage arrives before Destroy takes effect.
 */
using UnityEngine;

public class Bomb : Obstacle
{
    public enum BombType { Wave, Fragment, Ice };
    public BombType type;

    public GameObject explosion;

    public GameObject missile;
    /// <summary>
    /// Number of missiles a Fragment burst spawns; zero or less spawns none.
    /// </summary>
    public int missileCount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void takeDamage(Damage d)
    {
        if (isDead)
            return;

        hp -= d.power;

        // The check is strictly below zero, so hp landing exactly on 0 leaves the bomb alive until
        // the next hit.
        if (hp < 0)
        {
            isDead = true;
            Instantiate(explosion, transform.position, Quaternion.identity);

            if (type == BombType.Wave)
            {
                // A bit mask for the single Enemy layer, so OverlapSphere returns only colliders
                // on that layer.
                int m1 = 1 << LayerMask.NameToLayer("Enemy");
                Collider[] coll = Physics.OverlapSphere(this.transform.position, 2.5f, m1);

                foreach (Collider c in coll)
                {
                    Rigidbody r = c.GetComponent<Rigidbody>();

                    if (r)
                    {
                        r.AddExplosionForce(4f, this.transform.position, 2.5f, 0.0f, ForceMode.Impulse);
                    }
                }
            }
            else if (type == BombType.Fragment)
            {
                // Each missile rotates this player-facing direction around the z axis by a random
                // angle between -20 and 20 degrees; for example, a roll of 12 tilts it 12 degrees
                // counter-clockwise.
                Vector3 dir = Control.instance.transform.position - transform.position;
                dir.Normalize();

                for (int i = 0; i < missileCount; i++)
                {
                    float angle = Random.Range(-20f, 20f);
                    Quaternion q = Quaternion.Euler(0f, 0f, angle);
                    Vector3 curDir = q * dir;

                    GameObject m = Instantiate(missile, this.transform.position, Quaternion.identity);
                    // Puts the missile on the EnemyAttack layer, and Destroy removes it after 3
                    // seconds in every case.
                    m.layer = LayerMask.NameToLayer("EnemyAttack");
                    m.GetComponent<Rigidbody>().AddForce(curDir * 15f);

                    Destroy(m, 3f);
                }

            }
            else if (type == BombType.Ice) {
                int m1 = 1 << LayerMask.NameToLayer("Enemy");
                Collider[] coll = Physics.OverlapSphere(this.transform.position, 3.5f, m1);

                foreach (Collider c in coll)
                {
                    Gem g = c.GetComponent<Gem>();

                    if (g)
                    {
                        g.setFreeze();
                    }
                }
            }

            Destroy(this.gameObject);
        }
    }
}
