/*
 * Shows the end-of-game popup, picking the panel and bottom bar that match the current game mode
 * and bonus-stage flag. On enable it counts one play, decides whether the player won, and may open
 * a review prompt. The buttons start coroutines that wait 0.4 seconds and then change scene
 * through UIManager; StopAllCoroutines in OnDisable cancels a pending change if the popup is
 * hidden first. In multiplayer the retry button stays disabled until the opponent is marked as a
 * computer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class GameoverPopup : UIScreen
{
	[SerializeField] private GameObject _multi;
	[SerializeField] private GameObject _multiKor;
	[SerializeField] private GameObject _offline;
	[SerializeField] private GameObject _stage;
	[SerializeField] private GameObject _bonus;
	[SerializeField] private GameObject _100Pin;
	
	[SerializeField] private GameObject _bottomWithNext;
	[SerializeField] private GameObject _bottomWithoutNext;
	
	[SerializeField] private Button _retryBtn;
	[SerializeField] private Image _multiRetry;
	[SerializeField] private Sprite _sprSearch, _sprRetry;
	
	[SerializeField] private GameObject _reviewPopup;
	[SerializeField] private Text _txtReview;
	
	void OnEnable()
	{
		_multi.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI && !GameManager.Instance.isKorVer);
		_multiKor.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI && GameManager.Instance.isKorVer);
		_offline.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE);
		_stage.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.STAGE && !GameManager.Instance.isBonusStage);
		_bonus.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.STAGE && GameManager.Instance.isBonusStage);
		_100Pin.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100);
		
		_bottomWithNext.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.STAGE);
		_bottomWithoutNext.SetActive(GameManager.Instance.gameMode != GameManager.GameModeType.STAGE);
		
		// Retrying is blocked in bonus stages; only next or back can leave them.
		_retryBtn.interactable = (!GameManager.Instance.isBonusStage);
		
		if(GameManager.Instance.gameMode != GameManager.GameModeType.STAGE)
		{
			_multiRetry.sprite = _sprRetry;
		}
		
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI)
		{
			// Waits for isComputer before enabling retry; see refreshRetryButton.
			StartCoroutine(refreshRetryButton());
		}
		
		
		PlayerInfo.Instance.reviewGamePlayCount++;
		bool isWin = false;
		// Multiplayer wins come from isWin being 1 and offline games always count as wins; any
		// other mode, STAGE or PIN_100, wins outside bonus stages when player 1's total reaches
		// stageScore1, and bonus stages never count.
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI)
		{
			isWin = GameManager.Instance.isWin == 1;
		}
		else if(GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE)
		{
			isWin = true;
		}
		else if(!GameManager.Instance.isBonusStage)
		{
			if(Game.Instance.getTotalScore(1) >= GameManager.Instance.stageScore1)
			{
				isWin = true;
			}
		}
		
		
		bool isExceptionalReview = false;
		
		// Needs 3 plays once the prompt count is above 1, or 10 plays once it is above 0; for
		// example, a count of 1 with 5 plays shows nothing, but with 10 plays it shows.
		if(PlayerInfo.Instance.reviewVisibleCount > 1 && PlayerInfo.Instance.reviewGamePlayCount >= 3)
		{
			isExceptionalReview = true;
		}
		else if(PlayerInfo.Instance.reviewVisibleCount > 0 && PlayerInfo.Instance.reviewGamePlayCount >= 10)
		{
			isExceptionalReview = true;
		}
		
		if(isExceptionalReview && isWin)
		{
			_reviewPopup.SetActive(true);
			_txtReview.text = XmlLocalization.GetValue(27);
		}
	}
	
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	public void retry()
	{
		SoundManager.PlaySound(_soundButton, 1.0f);
		
		// Multiplayer retry against a computer does nothing here; against a person it only resets
		// an unaffordable bet to 0 and disables the button, without changing scene.
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI)
		{
			if(GameManager.Instance.isComputer)
			{
				return;
			}
			
			if(GameManager.Instance.bettingPrice > PlayerInfo.Instance.Gold)
			{
				GameManager.Instance.bettingPrice = 0;
			}
			
			_multiRetry.GetComponent<Button>().interactable = false;
		}
		else if(GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
		{
			StartCoroutine(retryWithAdmob());
		}
		else
		{
			// Only STAGE and OFFLINE reach this branch, so fileName is always set before the saved
			// temp file for that mode is deleted and GameScene reloads.
			string fileName = null;
			if(GameManager.Instance.gameMode == GameManager.GameModeType.STAGE)
			{
				fileName = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
			}	
			else if(GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE)
			{
				fileName = string.Format("{0}{1}", Application.persistentDataPath, "/temp_offline.dat");
			}
			
			if(File.Exists(fileName))
			{
				File.Delete(fileName);
			}
			
			StartCoroutine(retryWithAdmob50());
		}
	}
	
	IEnumerator retryWithAdmob()
	{
		yield return new WaitForSeconds(0.4f);
		
		if(GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
		{
			UIManager.Instance.changeScene("BonusScene");
		}
		else
		{
			UIManager.Instance.changeScene("GameScene");
		}
	}
	
	IEnumerator retryWithAdmob50()
	{
		if(Random.Range(0, 2) == 0)
		{
		}
		
		yield return new WaitForSeconds(0.4f);
		
		if(GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
		{
			UIManager.Instance.changeScene("BonusScene");
		}
		else
		{
			UIManager.Instance.changeScene("GameScene");
		}
	}
	
	
	public void next()
	{
		SoundManager.PlaySound(_soundButton, 1.0f);
		StartCoroutine(nextWithAdmob());
	}
	
	IEnumerator nextWithAdmob()
	{
		// Whatever the random check gives, the coroutine goes on to the delay and scene change.
		if(Random.Range(0, 10) < 4)
		{
		}
		
		yield return new WaitForSeconds(0.4f);
		
		
		// The level advances only after a normal stage, so finishing a bonus stage reuses the
		// level it was entered from.
		if(!GameManager.Instance.isBonusStage)
		{
			PlayerInfo.Instance.level +=1;
		}
		
		// Goes to a bonus stage when a BMap resource exists for the new level and clearBonusLevel
		// is below it; for example, moving from level 4 to 5 with BMap/5 present and
		// clearBonusLevel 3 loads BonusScene, and later next calls keep doing so until
		// clearBonusLevel reaches 5.
		if(Resources.Load(string.Format("BMap/{0}", PlayerInfo.Instance.level)) != null && PlayerInfo.Instance.clearBonusLevel < PlayerInfo.Instance.level)
		{
			GameManager.Instance.isBonusStage = true;
			UIManager.Instance.changeScene("BonusScene");
		}
		else
		{
			GameManager.Instance.isBonusStage = false;
			UIManager.Instance.changeScene("GameScene");
		}
	}
	
	
	public void gotoMain()
	{
		SoundManager.PlaySound(_soundButton, 1.0f);
		
		StartCoroutine(gotoMainWithAdmob());
	}
	
	IEnumerator gotoMainWithAdmob()
	{
		// Stage mode returns to StageScene at once; the other modes wait 0.4 seconds before
		// MainScene.
		if(GameManager.Instance.gameMode == GameManager.GameModeType.STAGE)
		{
			UIManager.Instance.changeScene("StageScene");
		}
		else
		{
			yield return new WaitForSeconds(0.4f);
			UIManager.Instance.changeScene("MainScene");
		}
	}
	
	/// <summary>
	/// Always reports the key as handled: it first closes an open review prompt, otherwise it
	/// leaves for the main or stage scene.
	/// </summary>
	public override bool backkey()
	{
		if(_reviewPopup.activeSelf)
		{
			closeReview();
			return true;
		}
		
		gotoMain();
		return true;
	}
	
	public void share()
	{
		SoundManager.PlaySound(_soundButton, 1.0f);
	}
	
	IEnumerator refreshRetryButton()
	{
		// Checks once per frame; if isComputer never becomes true, the button stays disabled until
		// OnDisable stops this coroutine.
		while(!GameManager.Instance.isComputer)
		{
			yield return null;
		}
		
		_multiRetry.sprite = _sprSearch;
		_multiRetry.GetComponent<Button>().interactable = true;	
	}
	
	public void review()
	{
		// Setting the count to 0 and then letting closeReview subtract one leaves it at -1, which
		// passes neither the >1 nor the >0 check in OnEnable.
		PlayerInfo.Instance.reviewVisibleCount = 0;
		closeReview();
	}
	
	public void closeReview()
	{
		SoundManager.PlaySound(_soundButton, 1.0f);
		PlayerInfo.Instance.reviewVisibleCount--;
		_reviewPopup.SetActive(false);
	}

	public void showRewardAd()
    {
        CytarenPlayVedioAddDiamond();
    }

    public void CytarenPlayVedioAddDiamond()
    {
        print("进来了！");
        // AddDiamond is handed over as the completion callback, so diamonds are added only when
        // the SDK calls it back.
        CytarenSdk.PlayVideo(AddDiamond);
    }
    /// <summary>
    /// Passed as the CytarenSdk.PlayVideo callback, and each call adds 2 diamonds.
    /// </summary>
    public void AddDiamond()
    {
        PlayerInfo.Instance.Diamond += 2;
    }
}
