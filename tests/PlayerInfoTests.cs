using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class PlayerInfoTests : Fresh
{
	private void restart()
	{
		Host.reset();
		PlayerInfo.Instance.load();
	}

	[Fact]
	public void aChangeWritesTheSaveFileAndLoadBringsItBack()
	{
		player.UUID = "device-0123456789ab";
		player.Gold = 1234;
		byte[] data = File.ReadAllBytes( file( "player.dat" ) );
		int length = BitConverter.ToInt32( data, 0 );
		long sum = 0;
		for( int i = 0; i < length; i++ )
			sum += data[4 + i];
		Assert.Equal( 4 + length + 8, data.Length );
		Assert.Equal( sum, BitConverter.ToInt64( data, 4 + length ) );
		Assert.Contains( "\"gold\":1234", Encoding.UTF8.GetString( data, 4, length ) );

		restart();
		Assert.Equal( 1234, PlayerInfo.Instance.Gold );
		Assert.Equal( "0123456789ab", PlayerInfo.Instance.UUID );
	}

	[Fact]
	public void loadSkipsABadSumAndAnOlderSaveVersion()
	{
		player.Diamond = 7;
		byte[] older = File.ReadAllBytes( file( "player.dat" ) );
		player.Diamond = 8;
		File.WriteAllBytes( file( "player.dat" ), older );
		player.load();
		Assert.Equal( 8, player.Diamond );

		older[older.Length - 1] ^= 1;
		File.WriteAllBytes( file( "player.dat" ), older );
		restart();
		Assert.Equal( 0, PlayerInfo.Instance.Diamond );
	}

	[Fact]
	public void settingAnUnchangedValueLeavesTheFileAlone()
	{
		player.Gold = 10;
		byte[] saved = File.ReadAllBytes( file( "player.dat" ) );
		player.Gold = 10;
		player.clearLevel = 0;
		Assert.Equal( saved, File.ReadAllBytes( file( "player.dat" ) ) );
	}

	[Fact]
	public void walletItemsAndBallsTellTheirListenersAndSurviveARestart()
	{
		List<long> heard = new List<long>();
		player.diamondDelegate += d => heard.Add( d );
		player.goldDelegate += g => heard.Add( g );
		player.ballDelegate += b => heard.Add( b );
		player.Diamond += 5;
		player.Gold -= 1000;
		player.equipBall = 3;
		player.equipBall = 3;
		player.setOwnedBall( 3 );
		player.Item_GhostBall += 1;
		Assert.Equal( new long[] { 5, 4000, 3 }, heard );

		restart();
		PlayerInfo p = PlayerInfo.Instance;
		Assert.Equal( new long[] { 5, 4000, 3, 3 }, new long[] { p.Diamond, p.Gold, p.equipBall, p.Item_GhostBall } );
		Assert.Equal( new[] { true, false, true }, new[] { p.isOwnedBall( 0 ), p.isOwnedBall( 1 ), p.isOwnedBall( 3 ) } );
		Assert.Equal( 2, p.Item_SizeUp );
	}

	[Fact]
	public void stageRecordsOnlyRiseAndStarsCountThreeAStage()
	{
		player.setClearGrade( 1, 4 );
		player.setClearGrade( 1, 2 );
		player.setClearGrade( 1000, 2 );
		player.setClearGrade( 1001, 3 );
		Assert.Equal( 4, player.getClearGrade( 1 ) );
		Assert.Equal( 5, player.totalStar );

		Assert.True( player.setBestScore( 2, 150 ) );
		Assert.False( player.setBestScore( 2, 150 ) );
		Assert.False( player.setBestScore( 2, 90 ) );
		player.clearLevel = 4;
		player.clearLevel = 2;
		player.clearBonusLevel = 3;
		player.bonusRewardLevel = 5;

		restart();
		PlayerInfo p = PlayerInfo.Instance;
		Assert.Equal( new[] { 4, 0, 150, 4, 3, 5 }, new[] { p.getClearGrade( 1 ), p.getClearGrade( 2 ), p.getBestScore( 2 ), p.clearLevel, p.clearBonusLevel, p.bonusRewardLevel } );
	}

	[Fact]
	public void matchRecordsCountersFlagsAndCooldownsKeepTheirRules()
	{
		player.win = 3;
		player.win = 1;
		player.lose++;
		player.reviewGamePlayCount = 4;
		player.reviewVisibleCount = 5;
		player.reviewVisibleCount = -3;
		player.isFirstTime = true;
		player.isFirstTime = false;
		player.isFirstTime = true;
		player.attendanceDay = 6;
		player.attendanceDay = 2;
		DateTime cooldown = new DateTime( 2026, 12, 24, 10, 30, 0 );
		player.setInappCooldown( 5, cooldown );
		Assert.True( player.isFirstIngame );
		Assert.False( player.isFirstIngame );

		restart();
		PlayerInfo p = PlayerInfo.Instance;
		Assert.Equal( new[] { 3, 1, 4, 4, 0, 6 }, new[] { p.win, p.lose, p.totalPlay, p.reviewGamePlayCount, p.reviewVisibleCount, p.attendanceDay } );
		Assert.False( p.isFirstTime );
		Assert.False( p.isFirstIngame );
		Assert.Equal( cooldown, p.getInappCooldown( 5 ) );
		Assert.Equal( DateTime.MinValue, p.getInappCooldown( 0 ) );
	}
}
