using UnityEngine;
using Xunit;

public class StartTests : Fresh
{
	[Fact]
	public void theStartLoadsTheSavedPlayerAndAsksForConsentWhileTheIpCheckRuns()
	{
		// Saved values that the started scene must load into PlayerInfo.Instance.
		player.Gold = 777;
		player.setClearGrade( 3, 2 );
		Host.reset();
		new GameObject( "StartScene" ).AddComponent<StartScene>();
		Host.step( 0.1f );
		Assert.Equal( new long[] { 777, 2 }, new long[] { PlayerInfo.Instance.Gold, PlayerInfo.Instance.getClearGrade( 3 ) } );
		// Without recorded consent, the start routes to the consent scene.
		Assert.Equal( "GdprScene", scene );

		// Once consent is recorded, a second start goes straight to MainScene.
		GdprManager.Instance.setAgree();
		Host.run( 1.1f );
		new GameObject( "StartScene" ).AddComponent<StartScene>();
		Host.step( 0.1f );
		Assert.Equal( "MainScene", scene );
	}
}
