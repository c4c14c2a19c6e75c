/// <summary>
/// Chest contents; CHEST_DATA is serialized in the DepotUI prefab, so the order is kept.
/// </summary>
public enum CHEST_TYPE
{
	CHESTT_GOLD,
	CHESTT_DIAMOND,
	CHESTT_EQUIP,
	CHESTT_LIFE,
	CHESTT_BULLET,
	CHESTT_BOMB,
	CHESTT_ENHANCE,
	CHESTT_IDENTIFY,
}
