/// <summary>
/// The shop. Its screen lies outside these scripts; the extra value picks the tab.
/// </summary>
public class ShopPopup : UIScreen
{
	public enum SHOP_CATEGORY_TYPE
	{
		ITEM,
		BALL,
		GOLD,
		DIAMOND
	}
}

/// <summary>
/// Buying diamonds, from the menus or in a game. Its screen lies outside these scripts.
/// </summary>
public class DiamondPopup : UIScreen
{
	public enum DIAMOND_TYPE
	{
		NORMAL,
		INGAME
	}
}

/// <summary>
/// Buying gold, from the menus or in a game. Its screen lies outside these scripts.
/// </summary>
public class GoldPopup : UIScreen
{
	public enum GOLD_TYPE
	{
		NORMAL,
		INGAME
	}
}
