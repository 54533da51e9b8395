/*
 * Keeps one entry of a list of scene objects active and applies the Fog_control preset with the
 * same index. GameManager picks the index; negative indexes fall back to a random choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class SceneChanger : MonoBehaviour
{
    [SerializeField] private List<GameObject> sceneList;
	
	// Start is called before the first frame update
	[SerializeField] private Fog_control fogController; 
	void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public int GetSceneCount()
    {
        if (sceneList != null)
            return sceneList.Count;
        return 0;
    }

    public void ChangeScene(int sceneIndex)
    {
        if (sceneIndex < 0)
            RandomScene();
        else
        {
            // An index at or past the end matches no entry, so every scene is hidden and fog is
            // left unchanged. Indexes above 2 reach Fog_control, which replaces them with a random
            // preset.
            for (int i = 0; i < sceneList.Count; i++)
            {
                if (i == sceneIndex)
                {
                    sceneList[i].SetActive(true);
                    fogController.FogAmbient_ColorChange(i);
                }
                else
                {
                    sceneList[i].SetActive(false);
                }
            }
        }
    }
	
    public void RandomScene()
    {
        if (sceneList != null)
        {
            int random = UnityEngine.Random.Range(0, sceneList.Count);
            for (int i = 0; i < sceneList.Count; i++)
            {
                if (i == random)
                {
                    sceneList[i].SetActive(true);
                   fogController.FogAmbient_ColorChange(i);
                }

                else
                {
                    sceneList[i].SetActive(false);
                }
            }
               
		}
		else
		{
            Debug.LogError("Missing scenes!"); 
		}


    }
	
	public void HideAllScene()
	{
        foreach(var scene in sceneList)
		{
            scene.SetActive(false);
		}
    }
}
