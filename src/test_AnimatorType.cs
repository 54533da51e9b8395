/*
 * Test helper: pressing Space picks a random integer from 1 to 4 (Random.Range excludes 5), prints
 * it and writes it to the attached Animator's TriggerNum parameter.
 */
using System;
using UnityEngine;

public class test_AnimatorType : MonoBehaviour
{
    public int AnimationTypeNum;
    private Animator player;

    private void Start()
    {
        player = GetComponent<Animator>();
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            var triggerNum = UnityEngine.Random.Range(1, 5);
            PlayAnimation(triggerNum);
        }
    }

    public void PlayAnimation(int num)
    {
        print(num);
        player.SetInteger("TriggerNum", num);
    }
}
