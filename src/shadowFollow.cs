using UnityEngine;

public class shadowFollow : MonoBehaviour
{
    public Transform footbone;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the foot bone position every frame, raised 0.062 on Y; footbone must be assigned.
        gameObject.transform.position = footbone.position + new Vector3(0,0.062f,0);
    }
}
