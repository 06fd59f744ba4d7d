// Stand-in for UnityEngine.SceneManagement: a scene is loaded by running the builder the player registered
// under its name (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly Engine.SceneData _data;
		internal Scene(Engine.SceneData data) { _data = data; }
		public string name => _data?.name;
		public int handle => _data?.handle ?? 0;
		public static bool operator ==(Scene a, Scene b) => a._data == b._data;
		public static bool operator !=(Scene a, Scene b) => a._data != b._data;
		public override bool Equals(object o) => o is Scene s && s._data == _data;
		public override int GetHashCode() => handle;
	}

	/// <summary>LoadScene happens at the end of the current frame (at once between frames); LoadSceneAsync reaches 0.9
	/// at the end of a frame and loads a frame after allowSceneActivation is true. Single loads destroy every object
	/// but the DontDestroyOnLoad ones.</summary>
	public class SceneManager
	{
		public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, mode, null);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			return Engine.RequestLoad(sceneName, mode, op) ? op : null;
		}
		public static bool UnloadScene(string sceneName) => Engine.Unload(sceneName);
	}
}
