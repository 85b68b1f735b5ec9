/*
 * Stage selection screen that registers itself with UIManager on Awake and sets up its scroll list
 * and total-star label each time it is enabled. Buttons open shop or settings popups, while the
 * main-menu button and the back key both play the button sound and switch scene after a short
 * delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIStageSelect : UIScreen 
{
	public int _maxStage;
	public int _rowCount;
	[SerializeField]
	private ScrollController _scroll;
	[SerializeField]
	private Text _totalStarCount;

	void Awake()
	{
		UIManager.Instance.registScreen("StageSelectUI", this);
	}

	#region Class Methods.
	void OnEnable()
	{
		// Overwrites any inspector value on every enable. StartCoroutine runs setScroll up to its
		// yield at once, so the scroll is configured twice in the same frame.
		_maxStage = 1000;
		_scroll.setScroll(_maxStage, _rowCount);
		StartCoroutine( setScroll() );
		setTotalStar();
	}
	IEnumerator setScroll()
	{
		_scroll.setScroll(_maxStage, _rowCount);
		yield break;
	}

	void setTotalStar()
	{
		_totalStarCount.text = string.Format ("{0}/{1}", PlayerInfo.Instance.totalStar, 3000);
	}
	#endregion
	#region External Call Methods.
	public void gotoMain()
	{
		SoundManager.PlaySound (_soundButton, 1f);
		StartCoroutine (gotoMainWithAdmob ());
	}
	IEnumerator gotoMainWithAdmob()
	{
		yield return new WaitForSeconds (0.4f);

		UIManager.Instance.changeScene ("MainScene");
	}

	#endregion
	#region Internal System Methods.
	public override bool backkey ()
	{
		gotoMain ();
		return true;
	}
	#endregion

	public void showItemShop()
	{
		SoundManager.PlaySound (_soundButton, 1f);
		UIManager.Instance.showPopup ("ShopPopup", (int)CONSTANTS.SHOP_SELECTED.ITEM, true);
	}
	public void showBallShop()
	{
		SoundManager.PlaySound (_soundButton, 1f);
		UIManager.Instance.showPopup ("ShopPopup", (int)CONSTANTS.SHOP_SELECTED.BALL, true);
	}
	public void showOption()
	{
		SoundManager.PlaySound (_soundButton, 1f);
		UIManager.Instance.showPopup ("SettingPopup", (int)CONSTANTS.SETTING_SELECTED.OPTION, true);
	}
}
