using UnityEngine;

public class RendererTest : MonoBehaviour {

    private void OnBecameVisible()
    {
        GameManager.instance.uI.HideWarningEffect();
        
    }

    private void OnBecameInvisible()
    {
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
