/*
 * Result screen for a betting match, driven by the sign of isWin: positive is a win, negative a
 * loss and zero a draw. On enabling it plays the outcome sound and updates the counters, perfect
 * count and score totals. It loads both flags from Resources under Flag/ plus the nation code,
 * marks the winning side with the win panel and arrow, and pays out gold. moveBettingMoney then
 * spends half a second draining the displayed pot of twice the bet to zero while the reward counts
 * up on the winner's side, or on both sides for a draw.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;
using System.Xml.Serialization;

public class ResultMultiManager : MonoBehaviour {
	
	[SerializeField]
	private Image _myFlag;
	[SerializeField]
	private Image _enemyFlag;
	[SerializeField]
	private Text _myName;
	[SerializeField]
	private Text _enemyName;
	
	[SerializeField]
	private Image _myRewardPanel;
	[SerializeField]
	private Image _enemyRewardPanel;
	
	[SerializeField]
	private Image _myArrow;
	[SerializeField]
	private Image _enemyArrow;
	
	[SerializeField]
	private Text _myReward;
	[SerializeField]
	private Text _enemyReward;
	[SerializeField]
	private Text _totalBettig;
	
	[SerializeField]
	private Sprite _winPanel;
	[SerializeField]
	private Sprite _losePanel;
	
	[SerializeField]
	private GameObject _btnShare;
	
	[SerializeField]
	private AudioClip _soundWin;
	[SerializeField]
	private AudioClip _soundDraw;
	[SerializeField]
	private AudioClip _soundLose;
	[SerializeField]
	private AudioClip _soundGetReward;
	
	void OnEnable() {
		
		// 계산
		if (GameManager.Instance.isWin > 0) {
			SoundManager.PlaySound(_soundWin, 1.0f);
			PlayerInfo.Instance.win++;
		}
		else if (GameManager.Instance.isWin < 0) {
			SoundManager.PlaySound (_soundLose, 1.0f);
			PlayerInfo.Instance.lose++;
		}
		else {
			SoundManager.PlaySound (_soundDraw, 1.0f);
			PlayerInfo.Instance.draw++;
		}
		
		if (Game.Instance.isPerfectGame (1)) {
			PlayerInfo.Instance.multiPerfectCount++;
		}
		
		
		// 기록
		int myScore = Game.Instance.getTotalScore (1);
		PlayerInfo.Instance.multiTotalScore += myScore;
		
		PlayerInfo.Instance.multiBestScore = myScore;
		
		string path = string.Format("Flag/{0}",GameManager.Instance.myNational);
		_myFlag.sprite = Resources.Load<Sprite>(path);
		path = string.Format("Flag/{0}",GameManager.Instance.enemyNational);
		_enemyFlag.sprite = Resources.Load<Sprite>(path);
		
		_myName.text = "Me";
		_enemyName.text = GameManager.Instance.enemyName;
		
		// The win panel and arrow go to the winner. On a draw both sides get them.
		_myRewardPanel.sprite = (GameManager.Instance.isWin >= 0) ? _winPanel : _losePanel;
		_enemyRewardPanel.sprite = (GameManager.Instance.isWin <= 0) ? _winPanel : _losePanel;
		
		_myArrow.enabled = GameManager.Instance.isWin >= 0;
		_enemyArrow.enabled = GameManager.Instance.isWin <= 0;
		
		// Payout: a win adds twice the bet and a draw returns the bet, while a loss adds nothing.
		// A bet of 500 gives 1000, 500 or 0.
		if (GameManager.Instance.isWin > 0) {
			PlayerInfo.Instance.Gold += GameManager.Instance.bettingPrice*2;
		}
		else if (GameManager.Instance.isWin == 0) {
			PlayerInfo.Instance.Gold += GameManager.Instance.bettingPrice;
		}
		
		_myReward.text = "0";
		_enemyReward.text = "0";
		
		_totalBettig.text = Utils.getLongNumberUnit(GameManager.Instance.bettingPrice*2);
		
		StartCoroutine (moveBettingMoney ());
	}
	
	private IEnumerator moveBettingMoney() {
		
		float time = 0.0f;
		float percent = 0.0f;
		long reward = 0;
		// The displayed reward is twice the bet whenever isWin is nonzero; on a loss it appears
		// only in the enemy field. A draw shows the single bet in both fields.
		long totalReward = (GameManager.Instance.isWin != 0) ? GameManager.Instance.bettingPrice*2 : GameManager.Instance.bettingPrice;
		
		long bettingMoney = totalReward;
		
		yield return new WaitForSeconds(0.5f);
		
		SoundManager.PlaySound (_soundGetReward, 1.0f);
		
		while(true) {
			
			time += Time.deltaTime;
			// Clamping time to 0.5 caps percent at 1, so the final frame shows the exact end
			// values and then breaks the loop.
			if(time >= 0.5f) {
				time = 0.5f;
			}
			
			percent = time / 0.5f;
			
			reward = (long)Mathf.Lerp(0,totalReward,percent);
			// The Lerp result is truncated to a whole number before doubling, so the pot falls in
			// steps of 2. With a bet of 500 at percent 0.5 it shows 500.
			bettingMoney = (long)Mathf.Lerp(GameManager.Instance.bettingPrice,0.0f,percent)*2;
			
			if(GameManager.Instance.isWin >= 0) {
				_myReward.text = Utils.getLongNumberUnit(reward);
			}
			
			if(GameManager.Instance.isWin <= 0) {
				_enemyReward.text = Utils.getLongNumberUnit(reward);
			}
			
			_totalBettig.text = Utils.getLongNumberUnit(bettingMoney);
			
			if( time >= 0.5f ){
				break;
			}
			
			// Advances one rendered frame at a time until the clamp above ends the loop.
			yield return new WaitForEndOfFrame();
		}
		
		yield break;
	}
}
