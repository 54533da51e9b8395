/*
 * Sends one animal at a time from a start point toward an end point and can play its death.
 * MoveAnimal, or the timed MoveRandomAnimal, resets the chosen object and starts a per-frame run
 * coroutine. PlayAnimalDeath and HideAnimal end that run. All three act on the shared
 * currentAnimal. Other code stops a run early by setting isHit, which the run loop checks every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class AnimalRun : MonoBehaviour
{
    #region field
    [SerializeField] private List<GameObject> animalList;
    [SerializeField] private Transform startPosition;
    [SerializeField] private Transform endPosition;
    [SerializeField] private float moveSpeed = 1;
    public GameObject currentAnimal;
    public bool isHit;




    #endregion

    #region Unity method
    // Start is called before the first frame update
    void Start()
    {
        // Gives PlayAnimalDeath and HideAnimal a target before any run has started, so animalList
        // needs at least one entry.
        currentAnimal = animalList[0];
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region Custom method


    public void RepeatAnimalMove(float randomMin, float randomMax)
    {
        // Each Random.Range call runs only once here, so the first delay and the repeat interval
        // are drawn a single time. For example, a range of 5 to 10 might give a first run after
        // 7.2 s and then one every 6.1 s until StopAnimalMove.
        InvokeRepeating("MoveRandomAnimal", Random.Range(randomMin, randomMax), Random.Range(randomMin, randomMax));
    }

    public void StopAnimalMove()
    {
        CancelInvoke();
    }

    public void MoveAnimal(int animalIndex)
    {
        // Ends any earlier run or death coroutine first, so it cannot keep moving or later hide
        // the newly chosen animal.
        StopAllCoroutines();
        currentAnimal = animalList[animalIndex];
        currentAnimal.transform.position = startPosition.position;
        currentAnimal.transform.rotation = startPosition.rotation;
        currentAnimal.SetActive(true);
        currentAnimal.GetComponent<BoxCollider>().enabled = true;
        isHit = false;

        StartCoroutine(AnimalRunAction(currentAnimal));
    }

    public void MoveRandomAnimal()
    {
        MoveAnimal(GetRandomIndex());
    }

    IEnumerator AnimalRunAction(GameObject animal)
    {
        AudioManager.instance.CowMoo();
        GameManager.instance.uI.ShowWarningEffect();
        while (Vector3.Distance(animal.transform.position, endPosition.position) > 0.001f && !isHit)
        {
            
            animal.GetComponentInChildren<Animator>().Play("Cow_run");
            animal.transform.position = Vector3.MoveTowards(animal.transform.position, endPosition.position, moveSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public void PlayAnimalDeath()
    {
        StartCoroutine(AnimalDeath(currentAnimal));
    }

    IEnumerator AnimalDeath(GameObject animal)
    {
        animal.GetComponent<BoxCollider>().enabled = false;
        animal.GetComponentInChildren<Animator>().Play("Cow_death");
        yield return new WaitForSeconds(1.5f);

        HideAnimal();
    }

    public void HideAnimal()
    {
        StopAllCoroutines();
        currentAnimal.SetActive(false);
    }

    int GetRandomIndex()
    {

        if (animalList != null)
        {
            return Random.Range(0, animalList.Count);
        }
        return -1;
    }
    #endregion
}
