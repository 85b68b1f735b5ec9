// Stand-in for UnityEngine.SceneManagement (Unity is the host and is not rebuilt). Scenes are not
// written: loading one destroys the objects not kept with DontDestroyOnLoad and creates no content.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static Scene _active;

		public static Scene GetActiveScene()
		{
			return _active;
		}

		public static void LoadScene( string sceneName )
		{
			foreach( GameObject go in new List<GameObject>( GameObject._all ) ) {
				if( !go._kept )
					go.destroy();
			}
			_active = new Scene { name = sceneName };
		}
	}
}
