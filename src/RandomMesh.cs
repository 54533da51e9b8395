/*
 * Each time the object is enabled, activates one randomly chosen entry of meshList and deactivates
 * all the others. A null or empty list leaves every mesh as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomMesh : MonoBehaviour {
    [SerializeField]
    private List<GameObject> meshList;

    private void OnEnable()
    {
        ShowRandomMesh();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void ShowRandomMesh()
    {
        if (meshList == null || meshList.Count == 0)
            return;

        // The integer Random.Range excludes its upper bound, giving 0 to Count-1.
        int randomInt = Random.Range(0, meshList.Count);

        for (int i = 0; i < meshList.Count; i++)
        {
            if (i == randomInt)
            {
                meshList[i].SetActive(true);
            }
            else
            {
                meshList[i].SetActive(false);
            }
        }
    }
}
