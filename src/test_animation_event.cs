using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class test_animation_event : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void BoolCouldRun(int boo)
	{
        StartCoroutine(boolCouldRun(boo));
    }

   /// <summary>
   /// The first print always runs. After 1 s, a value of 0 prints the same text again, and any
   /// other value prints the second message.
   /// </summary>
   IEnumerator  boolCouldRun(int boo)
	{
        print("couldRun");
        yield return new WaitForSeconds(1);
        if(boo == 0)
		{
            print("couldRun");
        }
		else
		{
            print("CounnotRun");
        }
	}
}
