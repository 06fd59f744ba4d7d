/*
 * Static shortcuts that pass a scene name to Unity's SceneManager for synchronous or asynchronous
 * loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneHelper 
{
  public static void LoadScene(string sceneName)
  {
    SceneManager.LoadScene(sceneName);
  }

  public static AsyncOperation LoadSceneAsync(string sceneName){
    return SceneManager.LoadSceneAsync(sceneName);
  }
}
