using UnityEngine;

[System.Serializable]
public class Damage
{
    public float power;
    /// <summary>
    /// 0 or less means single-target damage in AttackObj.
    /// </summary>
    public float splashRadius;
    
    public AdditionalEffect addEffect;
    public float addEffectTime;
    /// <summary>
    /// Defaults to 1, so the extra effect always applies unless this is lowered.
    /// </summary>
    public float addEffectChance = 1f;
}
