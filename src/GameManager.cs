/*
 * Runs a duel loop: the player fires on click, the enemy fires on a timer, and deaths advance
 * through a stage of enemies until a result screen pays out income. Awake stores the instance and
 * arms the first shot; GameStart sets up scene, enemy, HP and bullets; Update drives both fire
 * timers; MyselfFire raycasts from the aim point to score hits and draw a tracer; OnPlayerDeath
 * either switches enemy through EnemySwitch or calls GameEnd, which leads to ActivateResultUI.
 * Shot and hit counters are shared across these methods and cleared in GameReset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the instance property; Awake overwrites it, so the last GameManager to
    /// wake is the one other code reaches.
    /// </summary>
    static GameManager Instance;
    public static GameManager instance
    {
        get { return Instance; }
        set { Instance = value; }
    }
    /// <summary>
    /// Gate on player shots, set by AnimationCouldFireJudge and reset to true in GameStart.
    /// </summary>
    public bool CouldFire = true;
    public Animator Myself;
    public Animator Enemy;
    public AudioClip gunAudioClip;
    public UIManager uI;
    public PlayerManager playerManager;
    public int BodyHits;
    public int HeadHits;
    public int HandHits;
    public int LegHits;
    public int CowHits;
    public int AniTypeNum;
    public GameObject BulletRay_FX;
    public float BulletMovingSpeed;
    public GameObject StartUI;
    public GameObject shooting_FX;
    public GameObject enemyShooting_FX;
    public GameObject Fire_UI;
    public GameObject mainCamera;
    public GameObject BeShootedPoint_FX;
    public GameObject battle_UI;
    public GameObject result_UI;
    public Image AimPoint_UI;
    public bool isGameStarted;
    /// <summary>
    /// Bullets loaded at GameStart and at each enemy switch; bulletCount counts down from it.
    /// </summary>
    public int StartBulletCount = 6;
    /// <summary>
    /// OnPlayerDeath advances while the index is below this minus one, so with 3 the indices run 0,
    /// 1, 2 before the player wins.
    /// </summary>
    public int stageEnemyCount = 3;
    /// <summary>
    /// Multiplier applied to IncomeSystem's total income when the result screen computes the
    /// reward.
    /// </summary>
    public float maxIncomeRewardRatio = 9;
    /// <summary>
    /// Shots left; reaching zero while the game runs starts EnemyRapidFire from Update.
    /// </summary>
    private int bulletCount;
    public GameObject trail;

    

    /// <summary>
    /// Minimum seconds between player shots; playerShootTimer counts up toward it.
    /// </summary>
    public float playerShootTime;
    private float playerShootTimer;

    /// <summary>
    /// Seconds between enemy shots while the game runs.
    /// </summary>
    public float enemyShootTime;
    private float enemyShootTimer;

    public bool isFire;
    public AnimalRun animalRun;
    /// <summary>
    /// Index of the current enemy within the stage, 0 at GameStart; index 2 gets boss treatment.
    /// </summary>
    public int currentStageEnemyIndex;



  

    #region hit statistics from App

    /// <summary>
    /// Kept as floats so ActivateResultUI divides them without integer truncation.
    /// </summary>
    private float shotsFired = 0;
    private float shotsHit = 0;
    #endregion


    #region Game Parameters

    /// <summary>
    /// Recomputed by SetEnemyHP from the current stage level; 100 is only the starting value.
    /// </summary>
    private float enemyHp = 100;
    private int stagelevel = 1;

    #endregion

    
    public SceneChanger sceneChanger;
    public bool isInfiniteBullet;
    
    

    private void Awake()
    {
        // Random.Range with ints excludes the maximum, so this is 0 or 1.
        AniTypeNum = Random.Range(0,2);
        shooting_FX.GetComponent<ParticleSystem>().Stop();
        enemyShooting_FX.GetComponent<ParticleSystem>().Stop();
        instance = this;
        // Starting the timer at the cooldown lets the first click fire at once instead of waiting
        // playerShootTime seconds.
        playerShootTimer = playerShootTime;
    }

    private void Start()
    {
        
        AudioManager.instance.PlayMainPageMusic();
    }
    private void Update()
    {
        // Counts up every frame, even when no game is running, so the cooldown is already met when
        // play begins.
        playerShootTimer += Time.deltaTime;

        if (Input.GetMouseButtonDown(0) && isGameStarted)
        {
			// Both the cooldown and the animation gate must pass; a click that fails either is
			// dropped, not queued.
			if(playerShootTimer >= playerShootTime && CouldFire)
			{
				MyselfFire();
				playerShootTimer = 0;
			}
        }

        if (isGameStarted)
        {
            // ResetEnemyShootTimer restarts this count when an enemy is swapped out.
            enemyShootTimer += Time.deltaTime;
            if (enemyShootTimer >= enemyShootTime)
            {
                EnemyFire();
                enemyShootTimer = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // EnemyRapidFire sets isGameStarted to false before its first yield, and StartCoroutine
        // runs it up to that point at once, so this condition fails on the next frame and only one
        // coroutine starts.
        if (bulletCount == 0 && isGameStarted)
        {
            StartCoroutine(EnemyRapidFire());
        }
    }

    /// <summary>
    /// Any value other than 1 closes the shot gate; for example 0 or 2 both set CouldFire to false.
    /// </summary>
    public void AnimationCouldFireJudge(int CouldNum)
    {
        if(CouldNum == 1)
		{
            CouldFire = true;
		}

		else
		{
            CouldFire = false;
        }
    }

    /// <summary>
    /// Fires one player shot: counts it, plays animation, particles and sound, scores a hit with
    /// raycasts from the aim point, launches a tracer from each child named Muzzle, then spends a
    /// bullet unless bullets are infinite.
    /// </summary>
    public void MyselfFire()
    {
        shotsFired++;
        Myself.Play("shooting");
        shooting_FX.GetComponent<ParticleSystem>().Play();
        AudioManager.instance.SelfGunFire();
        // Requires a Player component on Myself's object; only direct children of the gun are
        // searched for Muzzle below.
        Transform gunTransform = Myself.gameObject.GetComponent<Player>().GetGun().transform;
        
        RaycastHit hit;
        // Both rays start at the aim point along the world x axis, ray toward -x and ray_backward
        // toward +x; Raycast ignores the direction's length of 100, and only its maxDistance of
        // 100 limits the cast.
        Ray ray = new Ray(AimPoint_UI.transform.position, Vector3.right * -100);
        Ray ray_backward = new Ray(AimPoint_UI.transform.position,Vector3.right * 100);

        // Any collider within 100 units along +x counts as hitting the animal: it is marked hit,
        // plays its death and adds to CowHits and shotsHit.
        bool hitBackward = Physics.Raycast(ray_backward, out hit, 100);
        if (hitBackward)
        {
            animalRun.isHit = true;
            animalRun.PlayAnimalDeath();
            CowHits++;
            shotsHit++;
        }

        // The forward raycast runs first and overwrites hit even when the backward ray hit, but
        // its result is used only if the backward ray missed; otherwise control goes to the else
        // branch and draws a miss tracer.
        if (Physics.Raycast(ray, out hit, 100) && !hitBackward)
        {
            // Only an OnHit component on the hit object adds to shotsHit; the bone checks below
            // feed the per-part counters alone. Each shot adds at most one to shotsHit, since this
            // branch needs the backward ray to have missed.
            if (hit.collider.gameObject.GetComponent<OnHit>() != null)
            {
                hit.collider.gameObject.GetComponent<OnHit>().playerHit();
                shotsHit++;
            }
            
            if (hit.collider.name == "Body_bone" || hit.collider.name == "Head_bone" ||
                hit.collider.name == "Left_Hand_bone" || hit.collider.name == "Right_Hand_bone" ||
                hit.collider.name == "Left_Leg_bone" || hit.collider.name == "Right_Leg_bone")
            {
                // The impact effect is shifted 0.65 along +x from the hit point and parented to
                // Enemy so it moves with the enemy.
                Instantiate(BeShootedPoint_FX, hit.point + new Vector3(0.65f,0,0), Quaternion.identity, Enemy.transform);

                if (hit.collider.name == "Body_bone")
                    BodyHits++;

                if (hit.collider.name == "Head_bone")
                {
                    HeadHits++;
                    // Head hits also vibrate the handheld device.
                    Handheld.Vibrate();
                }

                if (hit.collider.name == "Left_Hand_bone" || hit.collider.name == "Right_Hand_bone")
                {
                    HandHits++;
                }

                if (hit.collider.name == "Left_Leg_bone" || hit.collider.name == "Right_Leg_bone")
                {
                    LegHits++;
                }
            }

            foreach (Transform childGameobject in gunTransform)
            {
                if(childGameobject.name == "Muzzle")
                {
                    // The tracer goes from the muzzle to the actual hit point.
                    StartCoroutine(BulletRayMovingShow(childGameobject.transform.position, hit.point, BulletMovingSpeed));
                    
                }
            }

        }
        else
        {
            foreach (Transform childGameobject in gunTransform)
            {
                if (childGameobject.name == "Muzzle")
                {
                    // With no usable hit, the goal extends the muzzle-to-aim line: aim + (aim -
                    // muzzle) * 10, eleven times the muzzle-to-aim distance from the muzzle.
                    // Example: muzzle (0,0,0) and aim (-1,0,0) give goal (-11,0,0).
                    StartCoroutine(BulletRayMovingShow(childGameobject.transform.position, AimPoint_UI.transform.position + (AimPoint_UI.transform.position - childGameobject.transform.position) * 10, BulletMovingSpeed));                    
                }
            }
        }
        // With isInfiniteBullet, bulletCount never drops, so the empty-gun path in Update never
        // starts.
        if(!isInfiniteBullet)
        {
            bulletCount--;
            uI.UpdateBulletUI(this.bulletCount);
        }
    }

    

    /// <summary>
    /// Each call plays the enemy's shot, then picks a hit part at random and reports it against
    /// SELF.
    /// </summary>
    private void EnemyFire()
    {
        PlayerAnimation(Player.PlayerType.ENEMY, "shooting_0");
        enemyShooting_FX.GetComponent<ParticleSystem>().Play();
        AudioManager.instance.EnemyGunFire();
        // Random.Range(1, 5) yields 1 to 4, which is cast to OnHit.OnHitModifier.
        var enemyRandomHitPart = (OnHit.OnHitModifier)Random.Range(1, 5);
        OnHit.Hit.Invoke(Player.PlayerType.SELF, enemyRandomHitPart);
    }


    public void ResetEnemyShootTimer()
    {
        enemyShootTimer = 0;
    }

    /// <summary>
    /// Adds a bonus for each level below the current one. (i + 1) / 10 is integer division, so the
    /// step is 50 for i up to 8, 100 for 9 to 18, 150 for 19 to 28 and 200 from 29 on. Example:
    /// level 11 gives 100 + 8 * 50 + 2 * 100 = 700; level 1 keeps 100.
    /// </summary>
    private void SetEnemyHP()
    {
        enemyHp = 100;
        for (int i = 1; i < GameData.Instance.currentStageLevel; ++i)
            enemyHp += Mathf.Min(Mathf.FloorToInt((i + 1) / 10 +1), 4) *50;
        
        playerManager.ResetEnemyHP(enemyHp);
    }

    /// <summary>
    /// Self death ends the match as a loss. Enemy death either brings the next enemy after a delay
    /// or, on the last enemy, ends the match as a win. isGameStarted is cleared first so neither
    /// side fires meanwhile.
    /// </summary>
    public void OnPlayerDeath(Player.PlayerType playerType)
    {
        if(playerType == Player.PlayerType.SELF)
            AudioManager.instance.SelfDeath();
        else if (playerType == Player.PlayerType.ENEMY)
            AudioManager.instance.EnemyDeath();
        isGameStarted = false;
        if (playerType == Player.PlayerType.SELF)
        {
            GameEnd(playerType);
            return;
        }
            

        if (currentStageEnemyIndex < stageEnemyCount - 1)
        {
            currentStageEnemyIndex += 1;
            PlayerAnimation(Player.PlayerType.ENEMY, "BeDefeated");
            isGameStarted = false;
            ResetEnemyShootTimer();
            // Boss state is tied to index 2 itself, not to stageEnemyCount, so changing
            // stageEnemyCount does not move the boss.
            if (currentStageEnemyIndex == 2)
                playerManager.EnemyBoss(true);
            else
                playerManager.EnemyBoss(false);
            // EnemySwitch restarts play after 1.5 seconds.
            StartCoroutine(EnemySwitch());
        }
        else
        {
            // Passing ENEMY as the dead side makes GameEnd treat this as the player's win.
            GameEnd(Player.PlayerType.ENEMY);
        }
    }

    /// <summary>
    /// Moves a tracer toward GoalPos in 50 steps 0.02 seconds apart, about one second in all. Each
    /// step moves at most speed units, independent of frame rate, so the tracer reaches the goal
    /// only if the distance is at most 50 * speed. The instance is parented to this object and is
    /// not destroyed here.
    /// </summary>
    IEnumerator BulletRayMovingShow(Vector3 StartPos,  Vector3 GoalPos, float speed)
    {
        GameObject tempBulletRay = Instantiate(BulletRay_FX, StartPos,Quaternion.identity,transform);
        tempBulletRay.transform.position = StartPos;
        for (int i = 0;i < 50; i++)
        {
            yield return new WaitForSeconds(0.02f);
            // Unity's null check on a destroyed object lets the loop skip moves once the tracer is
            // gone.
            if (tempBulletRay.gameObject != null)
            {
               
                tempBulletRay.transform.position = Vector3.MoveTowards(tempBulletRay.transform.position, GoalPos,speed);
               
            }
        } 
        
          
    }

    /// <summary>
    /// Waits 1.5 seconds, then brings in a new random enemy, reloads StartBulletCount bullets and
    /// sets isGameStarted so both fire timers resume.
    /// </summary>
    IEnumerator EnemySwitch()
    {
        yield return new WaitForSeconds(1.5f);
      
        if (currentStageEnemyIndex == 2)
        {
            uI.ShowBossUI(true);
        }

        playerManager.SetRandomEnemy();
        playerManager.GetPlayer(Player.PlayerType.ENEMY).SetRandomEnemyAction();
        playerManager.ResetEnemyHP(0);
		PlayerAnimation(Player.PlayerType.ENEMY, "BornFallDown");

        
		AudioManager.instance.SelfGunReload();

		uI.InitBulletUI(StartBulletCount);
        bulletCount = StartBulletCount;
        isGameStarted = true;
    }

    /// <summary>
    /// Runs once the player is out of bullets: stops normal play, waits one second, shows the fail
    /// panel, then has the enemy fire every 0.2 seconds until playerManager reports the player
    /// dead.
    /// </summary>
    IEnumerator EnemyRapidFire()
    {
        isGameStarted = false;
        yield return new WaitForSeconds(1f);
       
		uI.ShowFailPanel(true);
		while (!playerManager.isPlayerDead(Player.PlayerType.SELF))
        {
            EnemyFire();
            yield return new WaitForSeconds(0.2f);
        }
    }

    

    /// <summary>
    /// Sets up a new match: a random scene index from 0 to count - 1, so ChangeScene never takes
    /// its random-fallback path, then a random enemy, HP for the current level, enemy index 0, full
    /// bullets, UI, music and the moving animal.
    /// </summary>
    public void GameStart()
    {
        FacebookManager.Instance.OnLogAppEvent("点击对决开始");
        sceneChanger.ChangeScene(Random.Range(0,sceneChanger.GetSceneCount()));
        playerManager.SetRandomEnemy();
        playerManager.GetPlayer(Player.PlayerType.ENEMY).SetRandomEnemyAction();
        SetEnemyHP();
        currentStageEnemyIndex = 0;
        playerManager.EnemyBoss(false);
        uI.InitBulletUI(StartBulletCount);
        bulletCount = StartBulletCount;
        mainCamera.GetComponent<Animator>().Play("camera_animation");       
        StartUI.SetActive(false);
        CouldFire = true;
        uI.ShowBossUI(false);
        uI.ShowStageLevel(GameData.Instance.currentStageLevel);
        AudioManager.instance.FadeInBattleMusic();

        animalRun.HideAnimal();
        // Start Animal Moving
        animalRun.RepeatAnimalMove(5f, 7f);
    }

    /// <summary>
    /// Returns to the pre-match state: idle animations, start camera, cleared counters and hidden
    /// scenes; the novice guide advances only when isNoviceGuide equals 1.
    /// </summary>
    public void GameReset()
	{
        PlayerAnimation(Player.PlayerType.ENEMY, "idle");
        PlayerAnimation(Player.PlayerType.SELF, "idle");
        mainCamera.GetComponent<Animator>().Play("camera_start");  
        ResetHitCount();
        if (GameData.Instance.isNoviceGuide == 1)
            NoviceGuide.Instance.SetStep();
        shotsFired = shotsHit = 0;
        CowHits = BodyHits = HeadHits = HandHits = LegHits = 0;
        sceneChanger.HideAllScene();
        uI.NoviceCheck();
    }

    /// <summary>
    /// Logs this match's shot and per-part hit counts as app events, then plays defeat on the dead
    /// side and victory on the other; the player wins when the enemy is the dead side.
    /// </summary>
    public void GameEnd(Player.PlayerType deadPlayerType)
	{
        FacebookManager.Instance.OnLogAppEvent("每局开枪次数", shotsFired);
        FacebookManager.Instance.OnLogAppEvent("每局击中头部次数", HeadHits);
        FacebookManager.Instance.OnLogAppEvent("每局击中身体次数", BodyHits);
        FacebookManager.Instance.OnLogAppEvent("每局击中手次数", HandHits);
        FacebookManager.Instance.OnLogAppEvent("每局击中腿次数", LegHits);
        FacebookManager.Instance.OnLogAppEvent("每局击中牛的次数", CowHits);
        isGameStarted = false;
        PlayerAnimation(deadPlayerType, "BeDefeated");
        if (deadPlayerType == Player.PlayerType.ENEMY)
            PlayerAnimation(Player.PlayerType.SELF, "Winning");
        else
            PlayerAnimation(Player.PlayerType.ENEMY, "Winning");
        ShowResults(deadPlayerType == Player.PlayerType.ENEMY);

        AudioManager.instance.FadeOutBGM();

        animalRun.StopAnimalMove();
	}

    /// <summary>
    /// Loss path for an empty gun that shows the fail panel and results but skips the per-match
    /// event logging and music fade done in GameEnd.
    /// </summary>
    public void GameFail()
    {
        isGameStarted = false;
        Myself.SetTrigger("BulletEmptyFail");
        PlayerAnimation(Player.PlayerType.ENEMY, "Winning");
        uI.ShowFailPanel(true);
        ShowResults(false);
        animalRun.StopAnimalMove();
    }

    public void PlayerAnimInteger(Player.PlayerType playerType, string paramName, int index)
    {
        playerManager.GetPlayer(playerType).GetComponent<Animator>().SetInteger(paramName, index);
    }

    /// <summary>
    /// Animator.Play starts the named state directly rather than going through transitions.
    /// </summary>
    public void PlayerAnimation(Player.PlayerType playerType, string clipName)
    {
        playerManager.GetPlayer(playerType).GetComponent<Animator>().Play(clipName);
    }
	
	/// <summary>
	/// Hides the aim point image at once; the result panel itself appears after ActivateResultUI's
	/// two-second wait.
	/// </summary>
	public void ShowResults(bool win)
	{
        AimPoint_UI.enabled = false;
        StartCoroutine(ActivateResultUI(win));
	}

    private IEnumerator ActivateResultUI(bool win)
    {
        // Income is read before the wait, so coins gained during those two seconds are not
        // counted. Example: total income 10 with ratio 9 gives 90.
        float income = IncomeSystem.instance.GetTotalIncome()* maxIncomeRewardRatio;
        float hitrate = 0;

        yield return new WaitForSeconds(2);
        result_UI.SetActive(true);

        if (!win)
        {
            // A loss pays a share by enemies beaten: index 0 gives nothing, 1 a third, 2 two
            // thirds, so 90 at index 2 becomes 60. The divisor 3 is fixed, not stageEnemyCount.
            income *= currentStageEnemyIndex / 3f;
            AudioManager.instance.Defeat();
            FacebookManager.Instance.OnLogAppEvent("失败获得奖励", income);
        }
        // Guards the division when no shots were fired, leaving hitrate at 0. Since each shot adds
        // at most one to shotsHit, hitrate lies between 0 and 1.
        if (shotsFired > 0)
            hitrate = shotsHit / shotsFired;
        FacebookManager.Instance.OnLogAppEvent("每局击中比率", hitrate);
        FacebookManager.Instance.OnLogAppEvent("每局未击中次数", shotsFired - shotsHit);
        uI.SetResults(win, GameData.Instance.currentStageLevel, hitrate, income);
        IncomeSystem.instance.AddCoin(income);
        if (win)
        {
            FacebookManager.Instance.OnLogAppEvent("胜利获得奖励", income);
            FacebookManager.Instance.OnLogAppEvent("胜利时血量", playerManager.GetPlayer(Player.PlayerType.SELF).GetCurrentHp());
            // The level rises before SetEnemyHP, so the HP is already set for the next match's
            // level.
            GameData.Instance.currentStageLevel++;
            FacebookManager.Instance.OnLogAppEvent("玩家通关关卡", GameData.Instance.currentStageLevel);
            SetEnemyHP();
            AudioManager.instance.Win();
        }
        

    }

    

    /// <summary>
    /// Clears only the four body-part counters; CowHits and the shot totals are cleared separately
    /// in GameReset.
    /// </summary>
    private void ResetHitCount()
    {
        BodyHits = HeadHits = HandHits = LegHits = 0;
    }

}
