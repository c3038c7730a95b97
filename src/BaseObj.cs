/*
 * Base class for damageable objects, with empty damage and death hooks for subclasses to override.
 */
using UnityEngine;

public class BaseObj : MonoBehaviour {

    public bool isDead;

    public virtual void takeDamage(Damage d)
    {
    }

    public virtual void dead()
    {
    }

}
