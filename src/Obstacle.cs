using UnityEngine;

/// <summary>
/// An object GemGen can spawn among the gems; a spawn entry's divLevel above 0 sets its hp.
/// </summary>
public class Obstacle : BaseObj
{
    public float hp;
}
