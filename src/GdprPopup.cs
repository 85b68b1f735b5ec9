/*
 * Shows a two-page consent popup that opens on page one on every enable; agreeing records consent
 * and moves to the main or more scene, while disagreeing records refusal and quits.
 */
using UnityEngine;


public class GdprPopup : UIScreen
{
	[SerializeField] private GameObject _firstPage;
	[SerializeField] private GameObject _secondPage;
	
	void OnEnable()
	{
		_firstPage.SetActive(true);
		_secondPage.SetActive(false);
	}
	
	
	
	public void setAgree()
	{
		GdprManager.Instance.setAgree();
		bool firstTime = PlayerInfo.Instance.isFirstTime;
		bool visit = MoreManager.Instance.isMoreViewOk();
		
		// First-time players, and players for whom isMoreViewOk is false, go to MainScene;
		// everyone else goes to MoreScene.
		if(firstTime || !visit)
		{
			UIManager.Instance.changeScene("MainScene");
		}
		else
		{
			UIManager.Instance.changeScene("MoreScene");
		}
	}
	
	public void setDisagree()
	{
		GdprManager.Instance.setDisAgree();
		Application.Quit();
	}
	
	public void viewDetail()
	{
		GdprManager.Instance.goDetailView();
	}
	
	public void viewSeconePage()
	{
		_firstPage.SetActive(false);
		_secondPage.SetActive(true);
	}
	
	public override void close()
	{
		base.close();
	}
}
