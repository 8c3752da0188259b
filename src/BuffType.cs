public enum BuffType
{
    /// <summary>
    /// 盾
    /// </summary>
    Dun = 1,
}

    public enum SkillAreaType
    {
        /// <summary>
        /// None is -1 so that 0 stays the plain outer-circle area.
        /// </summary>
        None = -1,
        OuterCircle = 0,
        OuterCircle_InnerCube = 1,
        OuterCircle_InnerSector = 2,
        OuterCircle_InnerCircle = 3,
        Baili = 4//轨迹方式
    }

    /// <summary>
    /// Values start at 1, so a zeroed field matches no skill.
    /// </summary>
    public enum SkillType
    {
        Baili = 1,//霸凌 侦查机RC
        Jiqiang = 2,//机枪
        Shouliudan = 3,//手榴弹
        Kongxi = 4,//空袭
        Huoyan = 5,//火焰
        Chixu = 6,//持续伤害
        Hudun = 7,//护盾
        Shanxian = 8,//闪现
    }
