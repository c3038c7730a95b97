/*
 * Any colliding object that carries a Gem costs lives equal to its curDivLevel (capped in
 * GameManager.damage), spawns a 3-second effect, and is destroyed.
 */
using UnityEngine;

public class FallCheck : MonoBehaviour
{
    public GameObject collEffect;
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<Gem>()) {
            Gem g = collision.gameObject.GetComponent<Gem>();
            GameManager.instance.damage(g.curDivLevel);

            GameObject eff = Instantiate(collEffect, collision.transform.position, Quaternion.identity);
            Destroy(eff, 3f);

            Destroy(collision.gameObject);
        }
    }
}
