using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Choice = ChoicePopup.CHOICE_POPUP_TYPE;
using Key = XmlLocalization.Key;

public class PopupTests : Fresh
{
	private ChoicePopup ask( Choice type )
	{
		ChoicePopup popup = screen<ChoicePopup>( "ChoicePopup" );
		UIManager.Instance.showPopup( "ChoicePopup", (int)type, true );
		return popup;
	}

	private void saveStage( int level, bool isBonus, int sumError = 0 )
	{
		MemoryStream payload = new MemoryStream();
		BinaryWriter writer = new BinaryWriter( payload );
		writer.Write( level );
		writer.Write( isBonus );
		byte[] bytes = payload.ToArray();
		long sum = sumError;
		foreach( byte b in bytes )
			sum += b;
		using( BinaryWriter file = new BinaryWriter( File.Create( this.file( "temp_stage.dat" ) ) ) ) {
			file.Write( bytes.Length );
			file.Write( bytes );
			file.Write( sum );
		}
	}

	[Fact]
	public void eachChoiceAsksItsQuestion()
	{
		Choice[] types = { Choice.PURCHASE_DIAMOND_INGAME, Choice.PURCHASE_GOLD, Choice.QUIT_INGAME, Choice.CONTINUE_OFFLINE, Choice.GOTO_MAIN, Choice.RETRY };
		Key[] keys = { Key.CHOICE_PURCHASE_DIAMOND, Key.CHOICE_PURCHASE_GOLD, Key.CHOICE_QUIT_GAME, Key.CHOICE_CONTINUE_GAME, Key.CHOICE_GOTO_MAIN_MULTIGAME, Key.CHOICE_RETRY };
		ChoicePopup popup = ask( Choice.NONE );
		Text description = Host.get<Text>( popup, "_descriptionText" );
		for( int i = 0; i < types.Length; i++ ) {
			popup.setExtraValue( (int)types[i] );
			Assert.Equal( XmlLocalization.GetValue( keys[i] ), description.text );
		}
		popup.setExtraValue( (int)Choice.NONE );
		Assert.Equal( XmlLocalization.GetValue( Key.CHOICE_RETRY ), description.text );
	}

	[Fact]
	public void purchasesOpenTheirShopAndCancelClosesTheChoice()
	{
		Target main = screen<Target>( "MainMenuUI", false );
		Target shop = screen<Target>( "ShopPopup" );
		Target diamonds = screen<Target>( "DiamondPopup" );
		UIManager.Instance.showScreen( "MainMenuUI", 0 );
		UIManager.Instance.showPopup( "ShopPopup", 0, true );
		ChoicePopup popup = ask( Choice.PURCHASE_GOLD );
		popup.OnClick();
		Assert.Equal( new object[] { false, true, (int)ShopPopup.SHOP_CATEGORY_TYPE.GOLD }, new object[] { popup.gameObject.activeSelf, shop.gameObject.activeSelf, shop.extra } );
		shop.close();
		Host.press( KeyCode.Escape );
		Host.step( 0.1f );
		Assert.False( main.gameObject.activeSelf );
		ask( Choice.PURCHASE_DIAMOND ).OnClick();
		Assert.Equal( (int)ShopPopup.SHOP_CATEGORY_TYPE.DIAMOND, shop.extra );
		ask( Choice.PURCHASE_DIAMOND_INGAME ).OnClick();
		Assert.Equal( (int)DiamondPopup.DIAMOND_TYPE.INGAME, diamonds.extra );
		popup = ask( Choice.RETRY );
		popup.close();
		Assert.False( popup.gameObject.activeSelf );
	}

	[Fact]
	public void quittingAGameCountsALossAndLeaves()
	{
		manager.gameMode = GameManager.GameModeType.MULTI;
		ask( Choice.QUIT_INGAME ).OnClick();
		Assert.Equal( 1, player.lose );
		Host.run( 0.5f );
		Assert.Equal( "MainScene", scene );

		manager.gameMode = GameManager.GameModeType.STAGE;
		File.WriteAllText( file( "temp_stage.dat" ), "" );
		ask( Choice.GOTO_MAIN ).OnClick();
		Assert.Equal( "StageScene", scene );
		Assert.False( File.Exists( file( "temp_stage.dat" ) ) );

		File.WriteAllText( file( "temp_stage.dat" ), "" );
		ask( Choice.RETRY ).OnClick();
		Host.run( 0.5f );
		Assert.Equal( "GameScene", scene );
		Assert.False( File.Exists( file( "temp_stage.dat" ) ) );
	}

	[Fact]
	public void continuingResumesTheSavedStageAndCancelDeletesIt()
	{
		saveStage( 7, true );
		ask( Choice.CONTINUE_STAGE ).OnClick();
		Assert.Equal( new object[] { "BonusScene", 7, true }, new object[] { scene, player.level, manager.isBonusStage } );
		saveStage( 8, false );
		ask( Choice.CONTINUE_STAGE ).OnClick();
		Assert.Equal( new object[] { "GameScene", 8 }, new object[] { scene, player.level } );
		saveStage( 9, false, 1 );
		ask( Choice.CONTINUE_STAGE ).OnClick();
		Assert.Equal( new object[] { "StageScene", 8 }, new object[] { scene, player.level } );

		ask( Choice.CONTINUE_STAGE ).close();
		Assert.Equal( "StageScene", scene );
		Assert.False( File.Exists( file( "temp_stage.dat" ) ) );
		File.WriteAllText( file( "temp_offline.dat" ), "" );
		ask( Choice.CONTINUE_OFFLINE ).close();
		Assert.Equal( "GameScene", scene );
		Assert.False( File.Exists( file( "temp_offline.dat" ) ) );
		ask( Choice.CONTINUE_OFFLINE ).OnClick();
		Assert.Equal( "GameScene", scene );
	}

	[Fact]
	public void theGdprSceneWaitsForTheIpCheckThenTheAnswer()
	{
		GdprScene gdpr = Host.build<GdprScene>( "GdprScene" );
		GameObject loading = Host.get<GameObject>( gdpr, "_loadingPanel" );
		Transform indicator = Host.get<GameObject>( gdpr, "_loadingIndicator" ).transform;
		gdpr.gameObject.SetActive( true );
		Host.step( 0.5f );
		Assert.True( loading.activeSelf );
		Assert.Equal( -90f, indicator.eulerAngles.z );
		Host.run( 0.6f, 0.1f );
		Assert.False( loading.activeSelf );
		Assert.Null( scene );

		player.isFirstTime = false;
		MoreManager.Instance.isMoreViewReady = true;
		GdprManager.Instance.setAgree();
		Host.step( 0.1f );
		Assert.Equal( "MoreScene", scene );
	}

	[Fact]
	public void theGdprPopupPagesAgreeDisagreeAndDetail()
	{
		GdprPopup popup = screen<GdprPopup>( "GdprPopup" );
		popup.gameObject.SetActive( true );
		GameObject first = Host.get<GameObject>( popup, "_firstPage" ), second = Host.get<GameObject>( popup, "_secondPage" );
		Assert.Equal( new[] { true, false }, new[] { first.activeSelf, second.activeSelf } );
		popup.viewSeconePage();
		Assert.Equal( new[] { false, true }, new[] { first.activeSelf, second.activeSelf } );
		popup.viewDetail();
		Assert.Equal( GdprManager.Instance.detailUrl, Host.openedUrl );
		popup.setAgree();
		Assert.True( GdprManager.Instance.isAgree );
		Assert.Equal( "MainScene", scene );

		popup.setDisagree();
		Assert.False( GdprManager.Instance.isAgree );
		Assert.False( GdprManager.Instance.isGdprPopOn );
		Assert.True( Host.quitRequested );
	}

	[Fact]
	public void escapeOnTheGdprSceneQuits()
	{
		Host.build<GdprScene>( "GdprScene" ).gameObject.SetActive( true );
		Host.press( KeyCode.Escape );
		Host.step( 0.1f );
		Assert.True( Host.quitRequested );
	}

	[Fact]
	public void theQuitPopupQuitsShowsMoreGamesWhenReadyAndCloses()
	{
		QuitPopup popup = screen<QuitPopup>( "QuitPopup" );
		UIManager.Instance.showPopup( "QuitPopup", 0, true );
		Assert.Equal( XmlLocalization.GetValue( 26 ), Host.get<Text>( popup, "_description" ).text );
		popup.showMoreGames();
		Assert.Null( scene );
		popup.close();
		Assert.False( popup.gameObject.activeSelf );
		popup.quitApplication();
		Assert.True( Host.quitRequested );
		MoreManager.Instance.isMoreViewReady = true;
		popup.showMoreGames();
		Assert.Equal( "MoreScene", scene );
	}

	[Fact]
	public void theProfileShowsThePlayersRecordsAndLeads()
	{
		Target main = screen<Target>( "MainMenuUI", false );
		Target setting = screen<Target>( "SettingPopup" );
		UIProfile profile = screen<UIProfile>( "ProfileUI", false );
		UIManager.Instance.showScreen( "ProfileUI", 0 );
		Assert.Equal( "Total 0 / Win 0 (0%)", Host.get<Text>( profile, "_txtRecord" ).text );
		player.win = 2;
		player.lose = 1;
		for( int stage = 1; stage <= 1001; stage++ )
			player.setClearGrade( stage, 4 );
		player.clearLevel = 12;
		profile.gameObject.SetActive( false );
		profile.gameObject.SetActive( true );
		Assert.Equal( new[] { "Total 3 / Win 2 (66%)", "3000 / 3000", "12 Step" }, new[] { Host.get<Text>( profile, "_txtRecord" ).text, Host.get<Text>( profile, "_txtTotalGetStar" ).text, Host.get<Text>( profile, "_txtLastStage" ).text } );
		profile.showSetting();
		Assert.Equal( 0, setting.extra );
		setting.close();
		Host.press( KeyCode.Escape );
		Host.step( 0.1f );
		Assert.Equal( new[] { true, false }, new[] { main.gameObject.activeSelf, profile.gameObject.activeSelf } );
	}

	[Fact]
	public void theStageSelectShowsStarsScrollsToTheNextStageAndLeads()
	{
		player.setClearGrade( 1, 3 );
		player.clearLevel = 990;
		UIStageSelect select = Host.build<UIStageSelect>( "StageSelect" );
		select._rowCount = 5;
		select.gameObject.SetActive( true );
		Target shop = screen<Target>( "ShopPopup" );
		Target setting = screen<Target>( "SettingPopup" );
		ScrollController scroll = Host.get<ScrollController>( select, "_scroll" );
		Assert.Equal( "3/3000", Host.get<Text>( select, "_totalStarCount" ).text );
		Assert.Equal( 1f / 199f, Host.get<ScrollRect>( scroll, "_scrollRect" ).verticalNormalizedPosition, 5 );
		Host.press( KeyCode.Escape );
		Host.step( 0.1f );
		select.showBallShop();
		Assert.Equal( (int)CONSTANTS.SHOP_SELECTED.BALL, shop.extra );
		select.showItemShop();
		Assert.Equal( (int)CONSTANTS.SHOP_SELECTED.ITEM, shop.extra );
		select.showOption();
		Assert.Equal( (int)CONSTANTS.SETTING_SELECTED.OPTION, setting.extra );
		Host.run( 0.2f );
		Assert.Null( scene );
		Host.run( 0.2f );
		Assert.Equal( "MainScene", scene );
	}

	[Fact]
	public void closeHidesAPopupOrGoesBackAScreenAndEscapeReachesTheTopPopup()
	{
		Target first = screen<Target>( "First", false );
		Target second = screen<Target>( "Second", false );
		Target lower = screen<Target>( "Lower" );
		QuitPopup top = screen<QuitPopup>( "QuitPopup" );
		UIManager.Instance.showScreen( "First", 1 );
		UIManager.Instance.showScreen( "Second", 2 );
		UIManager.Instance.showScreen( "Missing", 3 );
		Assert.Equal( new[] { false, true }, new[] { first.gameObject.activeSelf, second.gameObject.activeSelf } );
		UIManager.Instance.showPopup( "Lower", 4, true );
		UIManager.Instance.showPopup( "QuitPopup", 0, true );
		Host.press( KeyCode.Escape );
		Host.step( 0.1f );
		Assert.Equal( new[] { false, true }, new[] { top.gameObject.activeSelf, lower.gameObject.activeSelf } );
		lower.close();
		second.close();
		Assert.Equal( new[] { false, true, false }, new[] { lower.gameObject.activeSelf, first.gameObject.activeSelf, second.gameObject.activeSelf } );
		first.changeScene( "MainScene" );
		Assert.Equal( "MainScene", scene );
		Assert.True( first == null );
	}
}
