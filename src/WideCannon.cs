/*
 * A side cannon that, during Play, fires one bullet left and one bullet right from its two muzzles
 * every 0.2 seconds. Each bullet goes onto the HumanAttack layer, so its AttackObj splashes only
 * Enemy objects. It receives power 1.8 and a sideways force of 60, and it is destroyed after one
 * second. Other Damage fields keep the prefab's values.
 */
using UnityEngine;

public class WideCannon : MonoBehaviour
{
    public GameObject bullet;
    public Transform left;
    public Transform right;
    float lastFire;

    void Update ()
    {
        if(GameManager.instance.curState != GameManager.GameState.Play)
        {
            return;
        }
        
        if(lastFire + 0.2f < Time.time)
        {
            lastFire = Time.time;
            GameObject b = Instantiate(bullet, left.position, Quaternion.identity);
            b.layer = LayerMask.NameToLayer("HumanAttack");
            // Power is fixed at 1.8, the main cannon's power before damage upgrades, so saved
            // damage levels do not affect these bullets.
            b.GetComponent<AttackObj>().damage.power = 1.8f;
            b.transform.localRotation = Quaternion.LookRotation(Vector3.left);
            b.GetComponent<Rigidbody>().AddForce(Vector3.left * 60);
            Destroy(b, 1f);

            GameObject br = Instantiate(bullet, right.position, Quaternion.identity);
            br.layer = LayerMask.NameToLayer("HumanAttack");
            br.GetComponent<AttackObj>().damage.power = 1.8f;
            br.transform.localRotation = Quaternion.LookRotation(Vector3.right);
            br.GetComponent<Rigidbody>().AddForce(Vector3.right * 60);
            Destroy(br, 1f);
        }
    }
}
