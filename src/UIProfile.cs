/*
 * Fills a profile screen's text fields from the shared PlayerInfo record each time the screen
 * becomes active, so the figures are refreshed on every showing. The main-menu button and the back
 * key both route to MainMenuUI, and a separate handler opens the settings popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProfile : UIScreen
{
	[SerializeField]
	private Text _txtName;
	[SerializeField]
	private Text _txtRecord;
	[SerializeField]
	private Text _txtMultiTotal;
	[SerializeField]
	private Text _txtMultiBest;
	[SerializeField]
	private Text _txtMultiStrike;
	[SerializeField]
	private Text _txtMultiSpare;
	[SerializeField]
	private Text _txtLastStage;
	[SerializeField]
	private Text _txtTotalGetStar;
	[SerializeField]
	private Text _txtStageStrike;
	[SerializeField]
	private Text _txtStageSpare;

	#region override Methods.
	void OnEnable()
	{
		string nationalSprite = string.Format( "Flag/{0}", GameManager.Instance.myNational );

		_txtName.text = "Player Record";

		int total = PlayerInfo.Instance.win + PlayerInfo.Instance.draw + PlayerInfo.Instance.lose;
		// Win percentage uses integer division and truncates, so 2 wins in 3 games gives 200 / 3 =
		// 66. The total > 0 guard leaves a player with no games at 0% instead of dividing by zero.
		int percent = 0;
		if( total > 0 )
		{
			percent = (PlayerInfo.Instance.win * 100) / total;
		}
		_txtRecord.text = string.Format("Total {0} / Win {1} ({2}%)", total, PlayerInfo.Instance.win, percent);
		_txtMultiTotal.text = string.Format("{0} Score", PlayerInfo.Instance.multiTotalScore);
		_txtMultiBest.text = string.Format("{0} Score", PlayerInfo.Instance.multiBestScore);
		_txtMultiStrike.text = string.Format("{0} Count", PlayerInfo.Instance.multiStrikeCount);
		_txtMultiSpare.text = string.Format("{0} Count", PlayerInfo.Instance.multiSpareCount);

		_txtLastStage.text = string.Format("{0} Step", PlayerInfo.Instance.clearLevel);
		_txtTotalGetStar.text = string.Format("{0} / {1}", PlayerInfo.Instance.totalStar, 3000);
		_txtStageStrike.text = string.Format("{0} Count", PlayerInfo.Instance.stageStrikeCount);
		_txtStageSpare.text = string.Format("{0} Count", PlayerInfo.Instance.stageSpareCount);
	}
	#endregion
	#region External Call Methods
	public void gotoMain()
	{
		UIManager.Instance.showScreen( "MainMenuUI", 0 );
	}
	public void showSetting()
	{
		UIManager.Instance.showPopup( "SettingPopup", 0, true );
	}
	#endregion
	#region Internal System Methods.
	/// <summary>
	/// Replaces the base close behaviour, so the back key returns to the main menu instead of
	/// closing this screen.
	/// </summary>
	public override bool backkey ()
	{
		gotoMain ();
		return true;
	}
	#endregion
}
