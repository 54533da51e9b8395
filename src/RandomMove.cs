/*
 * Wanders the object inside a rectangle around its local origin. A target is picked within ±xBound
 * by ±yBound, the object eases toward it every frame for moveDelay seconds, and then a new target
 * is picked.
 */
using System.Collections;
using UnityEngine;

public class RandomMove : MonoBehaviour {
    [SerializeField]
    private float speed = 0.5f;

    [SerializeField]
    private float xBound = 100;

    [SerializeField]
    private float yBound = 100;

    [SerializeField]
    private float moveDelay = 5;

    private float timer;
    /// <summary>
    /// While this is false, Update starts one coroutine, which sets it true at once, so only one
    /// target-picking coroutine runs at a time. OnEnable clears it because disabling stops the
    /// coroutine before it can reset the flag.
    /// </summary>
    private bool waiting = false;

    private Vector3 randomPosition;
    private float lrRate;
    private float udRate;
    // Use this for initialization
    void Start () {
	}

    private void OnEnable()
    {
        waiting = false;
    }

    // Update is called once per frame  
    void Update () {
        if (!waiting)
        {
            StartCoroutine(LerpRandomPositionInSqaure(xBound, yBound, Vector3.zero));
        }
        else
        {
            // Lerping by deltaTime × speed approaches the target gradually. With speed 0.5 at 60
            // fps, the object covers about 0.8% of the remaining distance each frame.
            transform.localPosition = Vector3.Lerp(transform.localPosition, randomPosition, Time.deltaTime * speed);
        }
    }

    private IEnumerator LerpRandomPositionInSqaure(float width, float height, Vector3 center)
    {
        randomPosition = center + new Vector3(Random.Range(-width, width), Random.Range(-height, height), 0f);
        waiting = true;
        yield return new WaitForSeconds(moveDelay);
        waiting = false;
    }

    public void SetBounds(float x, float y)
    {
        xBound = x;
        yBound = y;
    }

   
}
