using UnityEngine;

/// <summary>
/// Only BuffType.Dun has an effect, adding Defense to def in CharacterBase.
/// </summary>
public class Buff
{
    public BuffType type;
    /// <summary>
    /// 减伤数值
    /// </summary>
    public int Defense;
}
