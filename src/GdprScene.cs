/*
 * Runs the consent scene: when no country code is known and the IP check is still running, it
 * shows a loading panel and a coroutine spins the indicator each frame. Once the check ends, the
 * coroutine hides the panel if the consent popup is up, or otherwise moves straight on to the main
 * or more scene. Escape quits through setDisagree.
 */
using UnityEngine;
using System.Collections;


public class GdprScene : MonoBehaviour
{
	[SerializeField] private GameObject _closeBtn;
	[SerializeField] private GameObject _loadingPanel;
	[SerializeField] private GameObject _loadingIndicator;
	
	void OnEnable()
	{
		if(GdprManager.Instance.isNoCountryCode)
		{
			if(GdprManager.Instance.isGdprIpChecking)
			{
				_loadingPanel.SetActive(true);
				StartCoroutine(checkLoadingInticator());
			}
		}
	}
	
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			setDisagree();
		}
	}
	
	IEnumerator checkLoadingInticator()
	{
		while(true)
		{
			if(GdprManager.Instance.isNoCountryCode)
			{
				if(GdprManager.Instance.isGdprIpChecking)
				{
					Vector3 rotate = _loadingIndicator.transform.eulerAngles;
					// Turns the indicator by -180 degrees per second, half a turn each second no
					// matter the frame rate.
					rotate.z -= 180 * Time.deltaTime;
					_loadingIndicator.transform.eulerAngles = rotate;
				}
				else if(GdprManager.Instance.isGdprPopOn)
				{
					_loadingPanel.SetActive(false);
				}
				else
				{
					bool firstTime = PlayerInfo.Instance.isFirstTime;
					bool visit = MoreManager.Instance.isMoreViewOk();
		
					// Same rule as setAgree: first-time players, or those for whom isMoreViewOk is
					// false, go to MainScene.
					if(firstTime || !visit)
					{
						UIManager.Instance.changeScene("MainScene");
					}
					else
					{
						UIManager.Instance.changeScene("MoreScene");
					}
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void setAgree()
	{
		GdprManager.Instance.setAgree();
		bool firstTime = PlayerInfo.Instance.isFirstTime;
		bool visit = MoreManager.Instance.isMoreViewOk();
		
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
		// Quits without calling GdprManager, unlike the popup's setDisagree.
		Application.Quit();
	}
	
	public void viewDetail()
	{
		GdprManager.Instance.goDetailView();
	}
}
