// The host program: plays Unity's part and no more. It starts the first scene, then builds the game
// scene's result popup, records the throws given on the command line as the physics would report
// them, shows the result and taps Next (stage mode) or Main. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
	private const string USAGE = "usage: Example <stage|bonus|pin100|offline|multi> <pins of each throw...> [/ <pins of player 2 or the opponent...>]";

	/// <summary>
	/// Returns 1 with the usage text on a bad mode or argument, else 0. All pins are parsed before
	/// the mode is checked, so both errors print the same text.
	/// </summary>
	public static int Main( string[] args )
	{
		// With no arguments this is twelve strikes in stage mode, a perfect game that Game scores
		// as 300.
		if( args.Length == 0 )
			args = "stage 10 10 10 10 10 10 10 10 10 10 10 10".Split( ' ' );
		string mode = args[0];
		List<int> mine = new List<int>(), other = new List<int>();
		List<int> pins = mine;
		bool twoPlayers = mode == "offline" || mode == "multi";
		for( int i = 1; i < args.Length; i++ ) {
			int pin;
			// Only one slash is taken, and only in offline or multi. Anywhere else it fails to
			// parse as a pin and ends with the usage.
			if( args[i] == "/" && twoPlayers && pins == mine ) {
				pins = other;
			} else if( int.TryParse( args[i], out pin ) && pin >= 0 && pin <= 10 ) {
				pins.Add( pin );
			} else {
				Console.Error.WriteLine( USAGE );
				return 1;
			}
		}
		if( Array.IndexOf( new[] { "stage", "bonus", "pin100", "offline", "multi" }, mode ) < 0 ) {
			Console.Error.WriteLine( USAGE );
			return 1;
		}

		string saveFolder = Path.Combine( AppContext.BaseDirectory, "save" );
		Directory.CreateDirectory( saveFolder );
		Host.persistentDataPath = saveFolder;

		// The first scene.
		new GameObject( "StartScene" ).AddComponent<StartScene>();
		// One frame runs StartScene's Start, which reads GdprManager for the first time; its
		// one-second check is still on, so GdprScene is entered.
		Host.step( 1f / 30f );
		Console.WriteLine( "start: entered " + SceneManager.GetActiveScene().name );

		// The game scene, with what the stage's data or the match server would have set.
		SceneManager.LoadScene( "GameScene" );
		GameoverPopup popup = GameScene.build();
		GameManager gm = GameManager.Instance;
		// Bonus keeps STAGE and only sets isBonusStage, so it also ends with Next below.
		gm.gameMode = ( mode == "offline" ) ? GameManager.GameModeType.OFFLINE
			: ( mode == "multi" ) ? GameManager.GameModeType.MULTI
			: ( mode == "pin100" ) ? GameManager.GameModeType.PIN_100
			: GameManager.GameModeType.STAGE;
		gm.isBonusStage = mode == "bonus";
		PlayerInfo.Instance.level = 1;
		GameScene.setStageData();
		gm.bettingPrice = 1000;

		foreach( int pin in mine )
			Game.Instance.addThrow( 1, pin );
		// The second list goes to slot 4 for multi and slot 2 for offline, the same slots whose
		// totals are compared next.
		foreach( int pin in other )
			Game.Instance.addThrow( mode == "multi" ? 4 : 2, pin );
		// isWin is the sign of the difference: 300 against 250 gives 1. In one-player modes slot 2
		// is empty and scores 0, so any points give 1.
		gm.isWin = Math.Sign( Game.Instance.getTotalScore( 1 ) - Game.Instance.getTotalScore( mode == "multi" ? 4 : 2 ) );

		popup.gameObject.SetActive( true );
		// Four seconds of 1/30 s frames lets delayed work finish, such as stars shown 0.3 s times
		// (index + 1) after setAction.
		Host.run( 4f );

		Console.WriteLine( "mode: " + mode );
		foreach( string panel in new[] { "_multi", "_multiKor", "_offline", "_stage", "_bonus", "_100Pin" } ) {
			GameObject go = Host.get<GameObject>( popup, panel );
			if( go.activeSelf )
				printTexts( go.GetComponent<MonoBehaviour>() );
		}
		if( Host.get<GameObject>( popup, "_stage" ).activeSelf )
			printStars( Host.get<GameObject>( popup, "_stage" ).GetComponent<ResultStageManager>() );
		Console.WriteLine( "gold: {0}, diamonds: {1}, best score: {2}", PlayerInfo.Instance.Gold, PlayerInfo.Instance.Diamond, PlayerInfo.Instance.getBestScore( 1 ) );

		if( gm.gameMode == GameManager.GameModeType.STAGE ) {
			popup.next();
		} else {
			popup.gotoMain();
		}
		Host.run( 0.5f );
		Console.WriteLine( "then: entered " + SceneManager.GetActiveScene().name );
		return 0;
	}

	private static void printTexts( MonoBehaviour panel )
	{
		// Only private instance fields declared on the panel's own class are read, and disabled
		// texts are skipped.
		foreach( FieldInfo f in panel.GetType().GetFields( BindingFlags.Instance | BindingFlags.NonPublic ) ) {
			Text text = f.GetValue( panel ) as Text;
			if( text != null && text.enabled && text.text != null )
				Console.WriteLine( "  {0} = {1}", f.Name, text.text );
		}
	}

	private static void printStars( ResultStageManager stage )
	{
		// build hid every star image, so the ones enabled now are those the result showed.
		int stars = 0;
		foreach( ResultStarController star in Host.get<ResultStarController[]>( stage, "_starImage" ) ) {
			if( Host.get<Image>( star, "_image" ).enabled )
				stars++;
		}
		bool perfect = Host.get<Image>( Host.get<ResultStarController>( stage, "_perfectImage" ), "_image" ).enabled;
		Console.WriteLine( "  stars = {0}{1}", stars, perfect ? ", PERFECT" : "" );
	}
}
