/// <summary>
/// The panels, named as their classes and views.
/// </summary>
public enum PanelType
{
    LoginPanel,
    MainPanel,
    SetPanel,
    TankFactoryPanel,
    ArmsShopPanel,
    NewEquipPanel,
    FightPanel,
    SkillPanel,
    MiniMapPanel,
    TaskPanel,
}
