/*
 * A side weapon that spins its anchor around z during Play and damages any Gem entering its
 * trigger with d.
 */
using UnityEngine;

public class Satellite : MonoBehaviour
{
    public Transform anchor;
    public Damage d;

    void FixedUpdate ()
    {
        if(GameManager.instance.curState != GameManager.GameState.Play)
        {
            return;
        }
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the spin holds at 700
        // degrees per second.
        anchor.Rotate(0, 0, 700 * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<Gem>())
        {
            other.GetComponent<Gem>().takeDamage(d);
        }
    }
}
