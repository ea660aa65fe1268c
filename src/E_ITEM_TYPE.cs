
/// <summary>
/// Item groups (ItemBase.iItemGroup): 1 hero, 2 etc, 3 equipment, 4 source.
/// </summary>
public enum E_ITEM_TYPE
{
	E_NONE_ITEM = 0,
	E_CHAR_ITEM = 1,
	E_ETC_ITEM = 2,
	E_EQUIP_ITEM = 3,
	E_SOURCE_ITEM = 4,
}
