// The host's part: the game scene's result popup as the scene holds it, since scenes are not written.
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Game, and an inactive GameoverPopup with its six panels (each hidden, holding its result
	/// manager), their texts, images and buttons. The result stars are hidden until they play.
	/// </summary>
	public static GameoverPopup build()
	{
		new GameObject( "Game" ).AddComponent<Game>();
		GameoverPopup popup = Host.build<GameoverPopup>( "GameoverPopup" );
		addPanel<ResultMultiManager>( popup, "_multi" );
		addPanel<ResultMultiKorManager>( popup, "_multiKor" );
		addPanel<ResultOfflineManager>( popup, "_offline" );
		ResultStageManager stage = addPanel<ResultStageManager>( popup, "_stage" );
		addPanel<ResultBonusManager>( popup, "_bonus" );
		addPanel<ResultHundredPinManager>( popup, "_100Pin" );
		Host.get<Image>( popup, "_multiRetry" ).gameObject.AddComponent<Button>();
		foreach( ResultStarController star in Host.get<ResultStarController[]>( stage, "_starImage" ) )
			Host.get<Image>( star, "_image" ).enabled = false;
		Host.get<Image>( Host.get<ResultStarController>( stage, "_perfectImage" ), "_image" ).enabled = false;
		return popup;
	}

	/// <summary>
	/// What stage 1's data sets: its thresholds and its rewards.
	/// </summary>
	public static void setStageData()
	{
		GameManager gm = GameManager.Instance;
		gm.stageScore1 = 100;
		gm.stageScore2 = 150;
		gm.stageScore3 = 200;
		gm.stageReward1 = 100;
		gm.stageReward2 = 200;
		gm.stageReward3 = 300;
		gm.stageRewardPerfect = 1000;
	}

	private static T addPanel<T>( GameoverPopup popup, string field ) where T : MonoBehaviour
	{
		T manager = Host.get<GameObject>( popup, field ).AddComponent<T>();
		Host.wire( manager );
		return manager;
	}
}
