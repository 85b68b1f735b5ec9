using System;
using System.Collections.Generic;
using Xunit;

public class GameManagerTests : Fresh
{
	[Fact]
	public void pricesNeedNineLabelsElseEveryLabelReadsBuy()
	{
		Assert.Equal( "BUY", manager.getInappPrice( 0 ) );
		manager.setInappPrice( "$1|$2|$3|$4|$5|$6|$7|$8|$9" );
		Assert.Equal( "$9", manager.getInappPrice( 8 ) );
		manager.setInappPrice( "$1|$2" );
		Assert.Equal( "BUY", manager.getInappPrice( 0 ) );
	}

	[Fact]
	public void aPurchaseIndexGrantsItsGoods()
	{
		manager.rewardInappPurchase( 6 );
		manager.rewardInappPurchase( 9 );
		Assert.Equal( new long[] { 20, 45000, 4, 4, 4, 2 }, new long[] { player.Diamond, player.Gold, player.Item_SizeUp, player.Item_NoGutter, player.Item_BonusPin, player.Item_TwinBall } );
	}

	[Fact]
	public void myMultiInfoHoldsTheProfileInTwelveBytes()
	{
		player.win = 3;
		player.lose = 2;
		player.equipBall = 4;
		byte[] info = manager.myMultiInfo;
		Assert.Equal( 12, info.Length );
		Assert.Equal( new[] { 0, 0, 3, 5, 4 }, new[] { info[0], info[1], BitConverter.ToInt32( info, 2 ), BitConverter.ToInt32( info, 6 ), info[10] } );
		Assert.InRange( info[11], 0, 4 );
		manager.myNational = "kr";
		Assert.Equal( "kr", System.Text.Encoding.UTF8.GetString( manager.myMultiInfo, 0, 2 ) );
	}

	[Fact]
	public void namesIgnoreEmptyValuesAndEveryEnemyBallIsAnnounced()
	{
		manager.myName = "";
		manager.enemyName = "Kim";
		manager.enemyNational = "kr";
		List<int> balls = new List<int>();
		manager.enemyBallChange += b => balls.Add( b );
		manager.enemyBallType = 2;
		manager.enemyBallType = 2;
		Assert.Equal( new[] { "ME", "Kim", "kr" }, new[] { manager.myName, manager.enemyName, manager.enemyNational } );
		Assert.Equal( new[] { 2, 2 }, balls );
	}

	[Fact]
	public void myLanguageSwitchesTheLocalizedTexts()
	{
		Assert.Equal( "Do you want to leave the game?", XmlLocalization.GetValue( 26 ) );
		manager.myLanguage = "ko";
		Assert.Equal( "게임을 종료하시겠습니까?", XmlLocalization.GetValue( 26 ) );
		Assert.Equal( "다시 하시겠습니까?", XmlLocalization.GetValue( XmlLocalization.Key.CHOICE_RETRY ) );
		manager.myLanguage = "xx";
		Assert.Equal( XmlLocalization.Language.en, XmlLocalization.Instance.m_GameLanguage );
		manager.myLanguage = "ja";
		Assert.Equal( "Play again?", XmlLocalization.GetValue( XmlLocalization.Key.CHOICE_RETRY ) );
	}
}
