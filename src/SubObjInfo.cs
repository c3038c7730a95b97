/*
 * Settings for one extra projectile that a Weapon fires with each main attack. Its damage power is
 * rewritten on every shot as the main power times mainDamagePer; for example, 2.0 × 0.5 gives 1.0.
 */
using UnityEngine;

[System.Serializable]
public class SubObjInfo
{
    [Header("damage")]
    public Damage damage;
    public float mainDamagePer;
    public bool pierce;

    [Header("obj")]
    public GameObject attackObject;
    public Transform attackPos;
    public float fireAngle;
    public GameObject impactFX;
    public float impactFXLife;
    public float attackObjSpeed;
    public float attackObjLife;

    [Header("fire")]
    public GameObject fireFX;
    public Transform fireFxPos;
    public bool isChild;
    public float fireFxTime;
}
