public class CONSTANTS
{
	/// <summary>
	/// The shop's tab, as ShopPopup.SHOP_CATEGORY_TYPE numbers it.
	/// </summary>
	public enum SHOP_SELECTED
	{
		ITEM,
		BALL
	}

	public enum SETTING_SELECTED
	{
		OPTION
	}
}

/// <summary>
/// The kinds of a stage's bonus reward.
/// </summary>
public enum RewardType
{
}
