using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Mode = GameManager.GameModeType;

public class ResultTests : Fresh
{
	/// <summary>
	/// Twelve strikes score 300.
	/// </summary>
	private static readonly int[] perfect = Enumerable.Repeat( 10, 12 ).ToArray();
	/// <summary>
	/// Ten open frames of 9 and 0 score 90.
	/// </summary>
	private static readonly int[] ninety = Enumerable.Repeat( new[] { 9, 0 }, 10 ).SelectMany( f => f ).ToArray();
	private GameoverPopup popup;

	public ResultTests()
	{
		GameScene.setStageData();
	}

	/// <summary>A game ends: the result popup as the game scene holds it, shown after the throws.</summary>
	private void show( Mode mode, int[] mine, int[] other = null, bool enable = true )
	{
		SceneManager.LoadScene( "GameScene" );
		popup = GameScene.build();
		manager.gameMode = mode;
		foreach( int pin in mine )
			Game.Instance.addThrow( 1, pin );
		foreach( int pin in other ?? new int[0] )
			Game.Instance.addThrow( mode == Mode.MULTI ? 4 : 2, pin );
		popup.gameObject.SetActive( enable );
		Host.run( 3f );
	}

	private GameObject panel( string name ) { return Host.get<GameObject>( popup, name ); }
	private T part<T>( string panelName, string field ) { return Host.get<T>( panel( panelName ).GetComponent<MonoBehaviour>(), field ); }
	private string text( string panelName, string field ) { return part<Text>( panelName, field ).text; }
	/// <summary>
	/// Every activePanels assertion depends on this order of flags.
	/// </summary>
	private bool[] activePanels() { return new[] { "_multi", "_multiKor", "_offline", "_stage", "_bonus", "_100Pin", "_bottomWithNext" }.Select( p => panel( p ).activeSelf ).ToArray(); }
	private int stars()
	{
		return part<ResultStarController[]>( "_stage", "_starImage" ).Count( s => Host.get<Image>( s, "_image" ).enabled );
	}

	[Fact]
	public void aPerfectStageGameIsGradedPaidAndRecorded()
	{
		File.WriteAllText( file( "temp_stage.dat" ), "" );
		player.level = 1;
		show( Mode.STAGE, perfect );
		Assert.Equal( new[] { false, false, false, true, false, false, true }, activePanels() );
		Assert.Equal( new[] { "CLEAR !", "300", "BEST 300", "+ 1<size=30>K</size>" }, new[] { text( "_stage", "_stageResult" ), text( "_stage", "_totalScore" ), text( "_stage", "_bestScore" ), text( "_stage", "_rewardText" ) } );
		Assert.True( part<Image>( "_stage", "_highGame" ).enabled );
		Assert.Equal( 3, stars() );
		ResultStarController mark = part<ResultStarController>( "_stage", "_perfectImage" );
		Assert.True( Host.get<Image>( mark, "_image" ).enabled );
		Assert.Equal( new[] { 4, 300, 1, 1 }, new[] { player.getClearGrade( 1 ), player.getBestScore( 1 ), player.clearLevel, player.stagePerfectCount } );
		// 5000, the balance the other gold sums start from, plus the 1K reward.
		Assert.Equal( 6000, player.Gold );
		Assert.True( part<Button>( "_stage", "_nextButton" ).interactable );
		// Ending a stage removes the stage save.
		Assert.False( File.Exists( file( "temp_stage.dat" ) ) );
	}

	[Fact]
	public void stageGradesFollowTheThresholdsAndAFailureShowsTheClearScore()
	{
		// Each row puts the score of 90 on exactly grade-many thresholds, so a score equal to a
		// threshold meets it.
		int[][] thresholds = { new[] { 90, 150, 200 }, new[] { 50, 90, 200 }, new[] { 10, 50, 90 } };
		for( int grade = 1; grade <= 3; grade++ ) {
			player.level = grade;
			manager.stageScore1 = thresholds[grade - 1][0];
			manager.stageScore2 = thresholds[grade - 1][1];
			manager.stageScore3 = thresholds[grade - 1][2];
			show( Mode.STAGE, ninety );
			Assert.Equal( grade, player.getClearGrade( grade ) );
			Assert.Equal( grade, stars() );
			Assert.Equal( "+ " + grade + "00", text( "_stage", "_rewardText" ) );
		}
		// 5000 plus rewards of 100, 200 and 300.
		Assert.Equal( 5600, player.Gold );

		player.level = 4;
		manager.stageScore1 = 100;
		manager.stageScore2 = 150;
		manager.stageScore3 = 200;
		show( Mode.STAGE, ninety );
		Assert.Equal( new[] { "FAILURE", "CLEAR 100" }, new[] { text( "_stage", "_stageResult" ), text( "_stage", "_requireScore" ) } );
		Assert.False( part<Text>( "_stage", "_rewardText" ).enabled );
		Assert.False( part<Button>( "_stage", "_nextButton" ).interactable );
		// Failing stage 4 leaves the clear level at 3 and pays nothing.
		Assert.Equal( new[] { 0, 3, 0, 5600 }, new long[] { stars(), player.clearLevel, player.getClearGrade( 4 ), player.Gold }.Select( v => (int)v ).ToArray() );
	}

	[Fact]
	public void theStageFiveBonusIsPaidOnce()
	{
		player.level = 5;
		manager.stageScore1 = 90;
		show( Mode.STAGE, ninety );
		Assert.True( panel( "_stage" ).activeSelf );
		Assert.True( part<GameObject>( "_stage", "_bonusPanel" ).activeSelf );
		Assert.False( part<GameObject>( "_stage", "_panel" ).activeSelf );
		Assert.Equal( "+ 10000", text( "_stage", "_bonusReward" ) );
		// The stage 5 bonus plus the 100 reward for one star.
		Assert.Equal( 5000 + 10000 + 100, player.Gold );

		show( Mode.STAGE, perfect );
		Assert.False( part<GameObject>( "_stage", "_bonusPanel" ).activeSelf );
		// The replay earns only the 1000 perfect reward, and the bonus is not paid again.
		Assert.Equal( 5000 + 10000 + 100 + 1000, player.Gold );
	}

	[Fact]
	public void nextOpensAfterAClearOrAnOpenStageUntilTheLastStage()
	{
		player.level = 999;
		show( Mode.STAGE, perfect );
		Assert.True( part<Button>( "_stage", "_nextButton" ).interactable );
		player.level = 1000;
		show( Mode.STAGE, perfect );
		// Stage 1000 has no next stage.
		Assert.False( part<Button>( "_stage", "_nextButton" ).interactable );
		player.level = 2;
		// The earlier clears here leave stage 2 open, so Next works even after this failed game.
		show( Mode.STAGE, new[] { 0, 0 } );
		Assert.True( part<Button>( "_stage", "_nextButton" ).interactable );
	}

	[Fact]
	public void aBonusStagePaysADiamondPerTenPins()
	{
		File.WriteAllText( file( "temp_stage.dat" ), "" );
		player.level = 4;
		manager.isBonusStage = true;
		// The raw pins sum to 47, not the frame score, and the diamonds are 47 / 10 = 4.
		show( Mode.STAGE, new[] { 10, 10, 7, 2, 9, 1, 5, 3 } );
		Assert.Equal( new[] { false, false, false, false, true, false, true }, activePanels() );
		Assert.Equal( new[] { "0", "4", "7", "4" }, new[] { text( "_bonus", "_numX00" ), text( "_bonus", "_num0X0" ), text( "_bonus", "_num00X" ), text( "_bonus", "_diamondCount" ) } );
		Assert.Equal( new[] { 4, 4 }, new[] { player.Diamond, player.clearBonusLevel } );
		Assert.False( Host.get<Button>( popup, "_retryBtn" ).interactable );
		Assert.False( File.Exists( file( "temp_stage.dat" ) ) );
	}

	[Fact]
	public void aHundredPinRoundPaysTwoGoldPerPin()
	{
		// The pins sum to 154, and the reward is 2 × 154 = 308 gold.
		show( Mode.PIN_100, new[] { 10, 10, 10, 9, 8, 7, 100 } );
		Assert.Equal( new[] { false, false, false, false, false, true, false }, activePanels() );
		Assert.Equal( new[] { "1", "5", "4", "308" }, new[] { text( "_100Pin", "_numX00" ), text( "_100Pin", "_num0X0" ), text( "_100Pin", "_num00X" ), text( "_100Pin", "_goldCount" ) } );
		Assert.Equal( 5308, player.Gold );
	}

	[Fact]
	public void anOnlineResultCountsPaysTheBetAndMovesThePot()
	{
		// The pot of two 1000 bets goes to the winner or is split on a draw, and a loss leaves
		// gold at 5000.
		string[][] rewards = { new[] { "0", "2,000" }, new[] { "1,000", "1,000" }, new[] { "2,000", "0" } };
		long[] gold = { 5000, 6000, 8000 };
		// manager.isWin decides the outcome: -1 is a loss, 0 a draw and 1 a win.
		for( int isWin = -1; isWin <= 1; isWin++ ) {
			manager.isWin = isWin;
			manager.bettingPrice = 1000;
			show( Mode.MULTI, isWin < 0 ? ninety : perfect, ninety );
			Assert.Equal( new[] { true, false, false, false, false, false, false }, activePanels() );
			Assert.Equal( rewards[isWin + 1], new[] { text( "_multi", "_myReward" ), text( "_multi", "_enemyReward" ) } );
			Assert.Equal( "0", text( "_multi", "_totalBettig" ) );
			Assert.Equal( gold[isWin + 1], player.Gold );
		}
		Assert.Equal( new[] { 1, 1, 1 }, new[] { player.win, player.draw, player.lose } );
		// The total is 90 + 300 + 300, and two of the three games were perfect.
		Assert.Equal( new[] { 690, 300, 2 }, new[] { player.multiTotalScore, player.multiBestScore, player.multiPerfectCount } );
	}

	[Fact]
	public void theOnlineScorePanelShowsBothScoresAndTheOutcome()
	{
		string[] outcome = { "LOSE", "DRAW", "WIN" };
		for( int isWin = -1; isWin <= 1; isWin++ ) {
			manager.isWin = isWin;
			manager.enemyName = "Kim";
			// The popup stays inactive, so the panel is switched on by hand below.
			show( Mode.MULTI, perfect, ninety, false );
			panel( "_multiKor" ).SetActive( true );
			// The outcome text follows isWin even where the scores say otherwise.
			Assert.Equal( new[] { "Kim", "300", "90", outcome[isWin + 1] }, new[] { text( "_multiKor", "_enemyName" ), text( "_multiKor", "_myScore" ), text( "_multiKor", "_enemyScore" ), text( "_multiKor", "_resultText" ) } );
		}
		// Stats are recorded even though the popup was never active.
		Assert.Equal( new[] { 1, 1, 1, 3 }, new[] { player.win, player.draw, player.lose, player.multiPerfectCount } );
	}

	[Fact]
	public void anOfflineResultNamesTheWinnerAndDeletesTheOfflineSave()
	{
		File.WriteAllText( file( "temp_stage.dat" ), "" );
		File.WriteAllText( file( "temp_offline.dat" ), "" );
		manager.isWin = -1;
		show( Mode.OFFLINE, ninety, perfect );
		// isWin of -1 names player 2 as the winner.
		Assert.Equal( new[] { "90", "300", "PLAYER 2 WIN" }, new[] { text( "_offline", "_player1Score" ), text( "_offline", "_player2Score" ), text( "_offline", "_resultText" ) } );
		Assert.False( File.Exists( file( "temp_offline.dat" ) ) );
		// The offline result leaves the stage save alone.
		Assert.True( File.Exists( file( "temp_stage.dat" ) ) );
		manager.isWin = 0;
		show( Mode.OFFLINE, ninety, ninety );
		Assert.Equal( "DRAW", text( "_offline", "_resultText" ) );
	}

	[Fact]
	public void afterABonusStageOtherModesShowOnlyTheirOwnPanel()
	{
		manager.isBonusStage = true;
		show( Mode.OFFLINE, ninety, ninety );
		Assert.Equal( new[] { false, false, true, false, false, false, false }, activePanels() );
		show( Mode.PIN_100, ninety );
		Assert.Equal( new[] { false, false, false, false, false, true, false }, activePanels() );
		// The leftover bonus flag pays no diamonds outside stage mode.
		Assert.Equal( 0, player.Diamond );
	}

	[Fact]
	public void theReviewPromptComesAfterThreeWinsThenAfterTenAndReviewEndsIt()
	{
		GameObject prompt = null;
		Func<bool> shown = () => ( prompt = Host.get<GameObject>( popup, "_reviewPopup" ) ).activeSelf;
		player.reviewGamePlayCount = 2;
		manager.isWin = -1;
		show( Mode.MULTI, ninety, perfect );
		// Starting from a count of 2, the first game does not raise the prompt.
		Assert.False( shown() );
		show( Mode.OFFLINE, ninety, ninety );
		Assert.True( shown() );
		Assert.Equal( XmlLocalization.GetValue( 27 ), Host.get<Text>( popup, "_txtReview" ).text );
		popup.closeReview();
		Assert.Equal( 1, player.reviewVisibleCount );
		Assert.False( prompt.activeSelf );
		show( Mode.OFFLINE, ninety, ninety );
		// After the prompt is closed, the next game does not ask again. From a count of 9, the
		// following game does.
		Assert.False( shown() );
		player.reviewGamePlayCount = 9;
		show( Mode.OFFLINE, ninety, ninety );
		Assert.True( shown() );
		popup.review();
		// Reviewing zeroes the visible count, and no prompt follows.
		Assert.Equal( 0, player.reviewVisibleCount );
		show( Mode.OFFLINE, ninety, ninety );
		Assert.False( shown() );
	}

	[Fact]
	public void retryRestartsEachModeItsOwnWay()
	{
		manager.isComputer = true;
		show( Mode.MULTI, ninety, ninety );
		Button retry = Host.get<Image>( popup, "_multiRetry" ).GetComponent<Button>();
		// Against the computer, retry shows the search sprite and keeps the button usable.
		Assert.Same( Host.get<Sprite>( popup, "_sprSearch" ), Host.get<Image>( popup, "_multiRetry" ).sprite );
		popup.retry();
		Assert.True( retry.interactable );
		manager.isComputer = false;
		show( Mode.MULTI, ninety, ninety );
		manager.bettingPrice = 9000;
		popup.retry();
		// Against a person, retry clears the bet and disables the button.
		Assert.Equal( 0, manager.bettingPrice );
		Assert.False( Host.get<Image>( popup, "_multiRetry" ).GetComponent<Button>().interactable );

		foreach( Mode mode in new[] { Mode.STAGE, Mode.OFFLINE, Mode.PIN_100 } ) {
			show( mode, ninety );
			// Both saves are written after the game ends, so only retry itself can remove them.
			File.WriteAllText( file( "temp_stage.dat" ), "" );
			File.WriteAllText( file( "temp_offline.dat" ), "" );
			popup.retry();
			// The popup survives 0.3 s and is gone by 0.5 s.
			Host.run( 0.3f );
			Assert.False( popup == null );
			Host.run( 0.2f );
			Assert.True( popup == null );
			Assert.Equal( mode == Mode.PIN_100 ? "BonusScene" : "GameScene", scene );
			// Each mode's retry deletes only its own save.
			Assert.Equal( mode != Mode.STAGE, File.Exists( file( "temp_stage.dat" ) ) );
			Assert.Equal( mode != Mode.OFFLINE, File.Exists( file( "temp_offline.dat" ) ) );
		}
	}

	[Fact]
	public void nextTakesTheBonusDetourOnceAndMainLeavesByMode()
	{
		// A map file for stage 3 sends a clear of stage 2 through the bonus scene. It is deleted
		// in finally so no other test sees it.
		string bonusMap = Path.Combine( AppContext.BaseDirectory, "Resources", "BMap", "3.txt" );
		Directory.CreateDirectory( Path.GetDirectoryName( bonusMap ) );
		File.WriteAllText( bonusMap, "" );
		try {
			player.level = 2;
			show( Mode.STAGE, perfect );
			popup.next();
			Host.run( 0.5f );
			Assert.Equal( new object[] { "BonusScene", 3, true }, new object[] { scene, player.level, manager.isBonusStage } );
			show( Mode.STAGE, perfect );
			popup.next();
			Host.run( 0.5f );
			// After the bonus, Next plays stage 3 itself.
			Assert.Equal( new object[] { "GameScene", 3, false }, new object[] { scene, player.level, manager.isBonusStage } );
			show( Mode.STAGE, perfect );
			popup.next();
			Host.run( 0.5f );
			Assert.Equal( new object[] { "GameScene", 4 }, new object[] { scene, player.level } );
		} finally {
			File.Delete( bonusMap );
		}

		show( Mode.STAGE, perfect );
		popup.gotoMain();
		// From a stage, the main button goes straight to StageScene.
		Assert.Equal( "StageScene", scene );
		show( Mode.OFFLINE, perfect, perfect );
		popup.gotoMain();
		Host.run( 0.3f );
		// Other modes pass through GameScene and reach MainScene by 0.5 s.
		Assert.Equal( "GameScene", scene );
		Host.run( 0.2f );
		Assert.Equal( "MainScene", scene );
	}

	[Fact]
	public void theBackKeyClosesTheReviewFirstAndTheRewardAdPaysTwoDiamonds()
	{
		player.reviewGamePlayCount = 5;
		show( Mode.OFFLINE, ninety, ninety );
		// Registration lets the back key reach the popup.
		UIManager.Instance.registScreen( "GameoverPopup", popup );
		Host.press( KeyCode.Escape );
		Host.step( 0.1f );
		// The first Escape closes the prompt and counts as closing it.
		Assert.False( Host.get<GameObject>( popup, "_reviewPopup" ).activeSelf );
		Assert.Equal( 1, player.reviewVisibleCount );
		Host.press( KeyCode.Escape );
		Host.run( 0.5f );
		Assert.Equal( "MainScene", scene );

		popup.showRewardAd();
		Assert.Equal( 2, player.Diamond );
	}
}
