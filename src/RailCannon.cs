/*
 * A side cannon that trails the ship and fires beams at a Gem. Each frame it sets its velocity
 * toward Control.instance at a fixed 5 units per second and halts within 0.5 units. Outside the
 * Play state it still follows but does not fire. Every fireRate seconds it looks up a Gem and
 * spawns a MyBeam aimed at it. When no Gem exists the shot is skipped, but the timer still resets.
 */
using UnityEngine;

public class RailCannon : MonoBehaviour
{
    public GameObject beam;
    public float fireRate;
    float lastfire;

    Rigidbody rigid;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if(Vector3.Distance(Control.instance.transform.position, transform.position) < 0.5f)
        {
            rigid.velocity = Vector3.zero;
        }
        else
        {
            Vector3 dir = Control.instance.transform.position - transform.position;
            dir.Normalize();
            rigid.velocity = dir * 5f;
        }

        if(GameManager.instance.curState != GameManager.GameState.Play)
        {
            return;
        }
        
        if(lastfire + fireRate < Time.time)
        {
            lastfire = Time.time;
            Gem gem = FindObjectOfType<Gem>();
            if(gem)
            {
                Vector3 dir = gem.transform.position - transform.position;
                dir.Normalize();
                GameObject b = Instantiate(beam, transform.position, Quaternion.identity);
                b.GetComponent<MyBeam>().initBeam(dir);
            }
        }
    }
}
