/*
 * Result screen for a two-sided match, driven by the sign of GameManager.Instance.isWin: positive
 * is a win, negative a loss and zero a draw. On enabling it plays the matching sound and
 * increments the matching counter. It then adds the local score to the multiplayer total and fills
 * both scores, coloured by outcome, with the local score at getTotalScore index 1 and the opponent
 * at index 4.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Xml.Serialization;

public class ResultMultiKorManager : MonoBehaviour {
	
	[SerializeField]
	private Text _enemyName;
	[SerializeField]
	private Text _resultText;
	[SerializeField]
	private Text _myScore;
	[SerializeField]
	private Text _enemyScore;

	[SerializeField]
	private AudioClip _soundWin;
	[SerializeField]
	private AudioClip _soundDraw;
	[SerializeField]
	private AudioClip _soundLose;
	
	[SerializeField]
	private GameObject _btnShare;
	
	[SerializeField]
	private Color _winColor = new Color(1.0f, 0.396f, 0.345f);
	[SerializeField]
	private Color _loseColor = new Color(0.3686f, 0.3686f, 0.3686f);
	[SerializeField]
	private Color _winTextColor = new Color(0.607f, 0.8705f, 0.345f);
	[SerializeField]
	private Color _drawTextColor = new Color(1.0f, 1.0f, 1.0f);
	[SerializeField]
	private Color _loseTextColor = new Color(0.7333f, 0.2862f, 0.3137f);
	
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
		
		_enemyName.text = GameManager.Instance.enemyName;
		
		// 기록
		int myScore = Game.Instance.getTotalScore (1);
		// This runs on every enabling, so each showing of the screen adds the score again.
		PlayerInfo.Instance.multiTotalScore += myScore;

		PlayerInfo.Instance.multiBestScore = myScore;
		
		// On a draw both scores take the win colour; otherwise only the winning side's score does.
		_myScore.color = (GameManager.Instance.isWin >= 0) ? _winColor : _loseColor;
		_myScore.text = myScore.ToString();
		_enemyScore.color = (GameManager.Instance.isWin <= 0) ? _winColor : _loseColor;
		_enemyScore.text = Game.Instance.getTotalScore (4).ToString ();
		
		// Only isWin of exactly 1 shows WIN.
		if (GameManager.Instance.isWin == 0) {
			_resultText.text = "DRAW";
			
			_resultText.color = _drawTextColor;
		} else if (GameManager.Instance.isWin == 1) {
			_resultText.text = "WIN";
			_resultText.color = _winTextColor;
		} else {
			_resultText.text = "LOSE";
			_resultText.color = _loseTextColor;
		}
		
		// Uses the same player index, 1, as the local score.
		if (Game.Instance.isPerfectGame (1)) {
			PlayerInfo.Instance.multiPerfectCount++;
		}
	}
}
