using UnityEngine;

/// <summary>
/// This component has no behaviour; attaching it changes nothing.
/// </summary>
public class MySelfPlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
