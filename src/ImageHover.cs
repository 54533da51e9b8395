/*
 * Holds a serialized Image reference; its Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageHover : MonoBehaviour {

    [SerializeField]
    Image image;
	void Start () {
		
	}
	
	void Update () {
		
	}
}
