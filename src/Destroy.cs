using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys its own GameObject WaitTime seconds after Start. A zero wait still lasts until the next
/// frame.
/// </summary>
public class Destroy : MonoBehaviour
{
    public float WaitTime;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(laterDestroy());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator laterDestroy()
    {
        yield return new WaitForSeconds(WaitTime);
        Destroy(this.gameObject);
    }
}
