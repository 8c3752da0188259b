/// <summary>
/// Each value is the Resources folder of that name.
/// </summary>
public enum AssetType
{
    Prefab,
    Prefab_Effect,
    Effect,
    PlayerModel,
    Image,
    Icon,
    Sprite,
    Sprite_Equip,
    Sprite_Location,
    Texture,
    TankIcon,
    TankImage,
}
