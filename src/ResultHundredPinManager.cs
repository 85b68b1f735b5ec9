/*
 * Result screen for the hundred-pin mode. Each time it is enabled it deletes the temporary stage
 * save, records the current level as the cleared bonus level, credits two gold per pin, and starts
 * countOn. countOn waits one second and then counts a three-digit pin display and the gold total
 * up from 0 over 1.5 seconds. Because the gold is added before the count starts, the count-up is
 * display only, and each new enabling credits the gold again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultHundredPinManager : MonoBehaviour {
	
	[SerializeField]
	private Text _numX00;
	[SerializeField]
	private Text _num0X0;
	[SerializeField]
	private Text _num00X;
	
	[SerializeField]
	private Text _goldCount;
	
	[SerializeField]
	private GameObject _btnShare;
	
	[SerializeField]
	private Button _btnRewardAd;
	
	/// <summary>
	/// Duration in seconds of the count-up, which starts after the one-second pause in countOn.
	/// </summary>
	private float TOTAL_TIME = 1.5f;
	
	void OnEnable() {
		// 임시 스테이지 데이터 지운다.
		string path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
		if(System.IO.File.Exists(path)) {
			System.IO.File.Delete(path);		
		}
		
		// 최고 기록 갱신
		PlayerInfo.Instance.clearBonusLevel = PlayerInfo.Instance.level;
		
		_numX00.text = "0";
		_num0X0.text = "0";
		_num00X.text = "0";
		
		_goldCount.text = "0";
		int totalPin = Game.Instance.getBonusTotalPin ();
		// Two gold per pin, so 85 pins add 170 gold. The num*2 shown at the end of countOn gives
		// the same figure.
		PlayerInfo.Instance.Gold += totalPin*2;
		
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
		
		StartCoroutine (countOn (totalPin));
	}
	
	private IEnumerator countOn(int targetNum) {
		
		yield return new WaitForSeconds(1.0f);
		
		int num = 0;
		float time = 0.0f;
		float percent = 0.0f;
		while(true) {
			time += Time.deltaTime;
			
			percent = time / TOTAL_TIME;
			if (percent > 1.0f) {
				percent = 1.0f;
			}
			
			// percent is clamped to 1, so the final frame shows exactly targetNum. Earlier frames
			// truncate: with 85 pins at time 0.75, Lerp gives 42.5, shown as 42.
			num = (int)Mathf.Lerp(0,targetNum,percent);
			// Hundreds, tens and units of num, so 85 shows as 0, 8 and 5. Totals of 1000 or more
			// put several digits in the hundreds field.
			_numX00.text = string.Format("{0:0}",num/100);
			_num0X0.text = string.Format("{0:0}",(num%100)/10);
			_num00X.text = string.Format("{0:0}",num%10);
			
			_goldCount.text = string.Format("{0:0}",num*2);
			
			// The loop stops on the first frame at or past TOTAL_TIME, once that frame has written
			// the final numbers.
			if (time >= TOTAL_TIME) {
				break;
			}
			yield return null;
		}
		
		yield break;
	}
}
