/*
 * Loads the scene at build index battleSceneIndex asynchronously when StartBattleScene is called,
 * yielding each frame until the load reports done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {
    public int battleSceneIndex;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartBattleScene()
    {
        StartCoroutine(LoadYourAsyncScene());
    }

    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(battleSceneIndex);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
