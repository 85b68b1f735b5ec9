// Stand-in for the rewarded-video ad SDK. There is no ad network here: the video counts as watched
// at once and the callback runs. See README.md.
using System;

public static class CytarenSdk
{
	public static void PlayVideo( Action onRewarded )
	{
		onRewarded();
	}
}
