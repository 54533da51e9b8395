/*
 * Holds one combatant's health, active body mesh, held gun and a three-entry cycle of enemy
 * animation indices. Start rebuilds meshList from every child except Main_bone and fills health.
 * LoseHp lowers health and, through GameManager, either reports death or plays the hit animation.
 * Other methods swap meshes, spawn guns from ItemDatabase, and forward effect and fire-judge calls
 * to shared managers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    public enum PlayerType
    {
        SELF = 1, ENEMY = 2, BOSS = 3, ANIMALS = 4
    }

    public PlayerType type;

    [SerializeField]
    private List<GameObject> meshList;

    [SerializeField]
    private Transform hand;

    [SerializeField]
    private float maxHp = 100;

    [SerializeField]
    private Vector3 gunOffset;

    [SerializeField]
    private ParticleSystem BeShooted_FX;
    private GameObject currentMesh;
    private float currentHp;

    private GameObject gun;

    
    private int[] actionIndexList;
    private int currentActionIndex;

    public int ActionIndex;

    public ParticleSystem BornDown_FX;
    public ParticleSystem BornDown_FX_Dark;
    /// <summary>
    /// Gun level used by the parameterless SpawnGun. InitPlayer or SetItemlevel replace it.
    /// </summary>
    private int itemlevel = 1;
    public bool isBoss = false;
    // Use this for initialization
    void Start () {
        InitMeshList();
        // Only BornDown_FX is null-checked here. BornDownFXplay uses both effects without a check.
        if (BornDown_FX != null)
        {
            BornDown_FX.Stop();
        }
        currentHp = maxHp;
        // Needs at least one child other than Main_bone, or this index throws.
        currentMesh = meshList[0];
        // Three slots, matching NextAction, which wraps after index 2.
        actionIndexList = new int[3];
        currentActionIndex = 0;
	}

    public void InitPlayer(PlayerType playerType,int level,float hp)
    {
        type = playerType;
        itemlevel = level;
        maxHp = hp;
        currentHp = maxHp;
    }

    private void InitMeshList()
    {
        meshList = new List<GameObject>();

        foreach (Transform child in transform)
        {
            if (child.name != "Main_bone")
            {
                meshList.Add(child.gameObject);
            }
        }
    }

    public void BornDownFXplay(int FXnum)
    {
        // A value of 1 plays the landing effect and any other value stops it. Bosses use the dark
        // effect, and on play they also add a camera shake, a sound and a vibration.
        if (FXnum == 1)
        {
            if (isBoss)
            {
                BornDown_FX_Dark.Play();
                GameManager.instance.mainCamera.GetComponent<Animator>().Play("Camera_shake");
                AudioManager.instance.BornDrop();
                Handheld.Vibrate();
            }
            else
            {
                BornDown_FX.Play();
            }

        }

        else
        {
            if (isBoss)
            {
                BornDown_FX_Dark.Stop();
            }
            else
            {
                BornDown_FX.Stop();
            }
        }
           
    }

    public void UseManager_AnimationCouldFireJudge(int JudgeNum)
    {
        GameManager.instance.AnimationCouldFireJudge(JudgeNum);
    }

    public void SpawnGun()
    {
        // Destroying the previous gun keeps a single gun in the hand.
        if (gun != null)
        {
            Destroy(gun);
        }

        gun = ItemDatabase.instance.SpawnGun(itemlevel);
        gun.transform.parent = hand;
        gun.transform.localPosition = gunOffset;
        // The gun is given a fixed rotation of (0, -90, -90) relative to the hand.
        gun.transform.localEulerAngles = new Vector3(0, -90, -90);
    }

    public void SpawnGun(int level)
    {
        if (gun != null)
        {
            Destroy(gun);
        }

        gun = ItemDatabase.instance.SpawnGun(level);
        gun.transform.parent = hand;
        gun.transform.localPosition = gunOffset;
        gun.transform.localEulerAngles = new Vector3(0, -90, -90);
    }

    public GameObject GetGun()
    {
        return gun;
    }

    public void LoseHp(float hp)
    {
        if (BeShooted_FX)
        {
            BeShooted_FX.Play();
        }

        // For example, with currentHp 30, a hit of 30 clamps health to 0 and calls Die with no hit
        // animation, while a hit of 20 plays Beshooted and leaves 10.
        if (currentHp - hp <= 0)
        {
            currentHp = 0;
            Die();
        }
        else
        {
 
            GameManager.instance.PlayerAnimation(type, "Beshooted");
            currentHp -= hp;
        }
    }

    public void SetNewMesh(int i)
    {
        currentMesh.SetActive(false);
        meshList[i].SetActive(true);
        currentMesh = meshList[i];
    }

    public void SetRandomNewMesh()
    {
        currentMesh.SetActive(false);
        // The integer Random.Range excludes its upper bound, so any list index can be chosen,
        // including the current mesh again.
        currentMesh = meshList[Random.Range(0, meshList.Count)];
        currentMesh.SetActive(true);
    }

    public void NextAction()
    {
        // Cycles the index through 0, 1, 2 and back to 0.
        if (currentActionIndex >= 2)
        {
            currentActionIndex = 0;
        }
        else
        {
            currentActionIndex++;
        }

        if (type == PlayerType.ENEMY)
        {
            // Only enemies push the action to the animator. Other types just advance the index.
            GameManager.instance.PlayerAnimInteger(type, "ActionIndex", actionIndexList[currentActionIndex]);
        }
    }

    public void SetRandomEnemyAction()
    {
        SetRandomEnemyActionIndex();
        GameManager.instance.PlayerAnimInteger(type, "ActionIndex", actionIndexList[currentActionIndex]);
    }

    private void SetRandomEnemyActionIndex()
    {
        for (int i = 0; i < actionIndexList.Length; i++)
        {
           // The integer Random.Range(1, 6) gives values 1 through 5.
           actionIndexList[i] = Random.Range(1, 6);
        }
        currentActionIndex = 0;
    }

    private void Die()
    {
        GameManager.instance.OnPlayerDeath(type);
    }

    public void ResetHp()
    {
        currentHp = maxHp;
    }

    public void SetMaxHp(float max)
    {
        maxHp = max;
        ResetHp();
    }

    public float GetHpRatio()
    {
        // For example, 25 of 100 returns 0.25. PlayerManager uses this value for the bar fill and
        // to test for death.
        return currentHp / maxHp;
    }

    public void SetItemlevel(int level)
    {
        itemlevel = level;
    }

    public float GetMaxHp() { return maxHp; }
    public float GetCurrentHp() { return currentHp; }
}
