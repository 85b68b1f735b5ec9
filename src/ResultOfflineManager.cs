/*
 * Result screen for a local two-player game. On enabling it deletes the saved offline game and
 * fills the two player scores from getTotalScore indices 1 and 2, coloured by outcome. It then
 * shows DRAW or the winning player, with the matching sound. The sign of
 * GameManager.Instance.isWin decides the outcome: positive is player 1, negative is player 2, and
 * zero is a draw.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Xml.Serialization;

public class ResultOfflineManager : MonoBehaviour {
	
	[SerializeField]
	private Text _player1Score;
	[SerializeField]
	private Text _player2Score;
	[SerializeField]
	private Text _resultText;
	
	[SerializeField]
	private GameObject _btnShare;
	
	[SerializeField]
	private Button _btnRewardAd;
	
	[SerializeField]
	private AudioClip _soundWin;
	[SerializeField]
	private AudioClip _soundDraw;
	
	/// <summary>
	/// Inspector-assigned colours replace these defaults.
	/// </summary>
	[SerializeField]
	private Color _winColor = new Color(1.0f, 0.396f, 0.345f);
	[SerializeField]
	private Color _loseColor = new Color(0.3686f, 0.3686f, 0.3686f);
	[SerializeField]
	private Color _winTextColor = new Color(0.607f, 0.8705f, 0.345f);
	[SerializeField]
	private Color _drawTextColor = new Color(1.0f, 1.0f, 1.0f);
	
	/// <summary>
	/// Runs on every enabling, so each showing deletes the save again and replays the result sound.
	/// </summary>
	void OnEnable() {
		// 임시 오프라인 데이터 지운다.
		string path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_offline.dat");
		// The saved offline game is removed so the finished game is not resumed.
		if(System.IO.File.Exists(path)) {
			System.IO.File.Delete(path);		
		}
		
		// On a draw both scores use _winColor; otherwise the winner uses _winColor and the other
		// player _loseColor.
		_player1Score.color = (GameManager.Instance.isWin >= 0) ? _winColor : _loseColor;
		_player1Score.text = Game.Instance.getTotalScore (1).ToString();
		_player2Score.color = (GameManager.Instance.isWin <= 0) ? _winColor : _loseColor;
		_player2Score.text = Game.Instance.getTotalScore (2).ToString();
		
		if (GameManager.Instance.isWin == 0) {
			SoundManager.PlaySound(_soundDraw, 1.0f);
			_resultText.text = "DRAW";
			_resultText.color = _drawTextColor;
		}
		else {
			// Either player's win uses the same clip and text colour. With two local players one
			// side always wins, so there is no separate loss case.
			SoundManager.PlaySound(_soundWin, 1.0f);
			// Maps the sign of isWin to a player number: positive gives PLAYER 1 WIN, negative
			// gives PLAYER 2 WIN.
			_resultText.text = string.Format("PLAYER {0} WIN", (GameManager.Instance.isWin>0)?1:2);
			_resultText.color = _winTextColor;
		}
		
		path = string.Empty;
		if(GameManager.Instance.myLanguage.Equals("ko"))
		{
			path = "RewardAd/ad_reward_result_ko";
		}else if(GameManager.Instance.myLanguage.Equals("ja"))
		{
			path = "RewardAd/ad_reward_result_ja";
		}else if(GameManager.Instance.myLanguage.Equals("zhs"))
		{
			path = "RewardAd/ad_reward_result_zh-hans";
		}else if(GameManager.Instance.myLanguage.Equals("zht"))
		{
			path = "RewardAd/ad_reward_result_zh-hant";
		}else if(GameManager.Instance.myLanguage.Equals("de"))
		{
			path = "RewardAd/ad_reward_result_de";
		}else if(GameManager.Instance.myLanguage.Equals("it"))
		{
			path = "RewardAd/ad_reward_result_it";
		}else if(GameManager.Instance.myLanguage.Equals("es"))
		{
			path = "RewardAd/ad_reward_result_es";
		}else if(GameManager.Instance.myLanguage.Equals("fr"))
		{
			path = "RewardAd/ad_reward_result_fr";
		}else if(GameManager.Instance.myLanguage.Equals("id"))
		{
			path = "RewardAd/ad_reward_result_id";
		}else if(GameManager.Instance.myLanguage.Equals("pt"))
		{
			path = "RewardAd/ad_reward_result_pt-br";
		}else if(GameManager.Instance.myLanguage.Equals("vi"))
		{
			path = "RewardAd/ad_reward_result_vi";
		}else if(GameManager.Instance.myLanguage.Equals("tr"))
		{
			path = "RewardAd/ad_reward_result_tr";
		}else if(GameManager.Instance.myLanguage.Equals("th"))
		{
			path = "RewardAd/ad_reward_result_th";
		}else if(GameManager.Instance.myLanguage.Equals("ru"))
		{
			path = "RewardAd/ad_reward_result_ru";
		}else if(GameManager.Instance.myLanguage.Equals("hi"))
		{
			path = "RewardAd/ad_reward_result_hi";
		}
		else
		{
			path = "RewardAd/ad_reward_result_en";
		}
	}
}
