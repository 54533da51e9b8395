/*
 * Links the two Player objects to their health bars, percentage texts and floating damage numbers.
 * On Start it walks both players' transform trees, attaching an OnHit to each bone named for a
 * head, body, arm or leg, and subscribes ShowHp to the static OnHit.Hit event. ShowHp computes
 * damage as the current gun level's damage times a per-region multiplier, or a fixed 94 times the
 * multiplier when the player is hit. It then applies the damage to the matching Player, refreshes
 * that side's bar and text, and starts a coroutine that floats the number up while it fades.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour {
    [SerializeField]
    private Player player;

    [SerializeField]
    private Player enemy;

    [SerializeField]
    private Image hp_bar_left;

    [SerializeField]
    private Image hp_bar_right;

    [SerializeField]
    private Text hp_ratio_left;

    [SerializeField]
    private Text hp_ratio_right;

    [SerializeField]
    private float arm_modifier;

    [SerializeField]
    private float body_modifier;

    [SerializeField]
    private float head_modifier;

    [SerializeField]
    private float leg_modifier;

    [SerializeField]
    private GameObject selfDamageText;

    [SerializeField]
    private GameObject enemyDamageText;

    [SerializeField]
    private float fadeSpeed;

    [SerializeField]
    private float moveSpeed;
    // Use this for initialization
    void Start()
    {
        SetOnHit();
        // Hit is static, so every OnHit on either player reports through this one handler.
        OnHit.Hit += ShowHp;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ResetHP()
    {
        player.ResetHp();
        enemy.ResetHp();

        hp_bar_left.fillAmount = player.GetHpRatio();
        hp_bar_right.fillAmount = enemy.GetHpRatio();

        // The text can be set to 100% directly, because ResetHp refills to maxHp.
        hp_ratio_left.text = "100%";
        hp_ratio_right.text = "100%";
    }

    public void ResetPlayerHP(float maxHP = 0)
    {
        // A value of 0 keeps the current maximum and refills to it. Any other value becomes the
        // new maximum, and SetMaxHp also refills.
        if (maxHP == 0)
        {
            player.ResetHp();
        }
        else
        {
            player.SetMaxHp(maxHP);
        }
        hp_bar_left.fillAmount = 1f;
        hp_ratio_left.text = "100%";
    }
    public void ResetEnemyHP(float maxHP = 0)
    {
        if (maxHP == 0)
        {
            enemy.ResetHp();
        }
        else
        {
            enemy.SetMaxHp(maxHP);
        }
        hp_bar_right.fillAmount = 1f;
        hp_ratio_right.text = "100%";
    }

    public bool isPlayerDead(Player.PlayerType type)
    {
        if (type == Player.PlayerType.ENEMY)
        {
            // The <= test catches the exact 0 that LoseHp clamps to on a killing hit.
            return enemy.GetHpRatio() <= 0 ? true : false;
        }
        else
        {
            return player.GetHpRatio() <= 0 ? true : false;
        }
    }
    public void EnemyBoss(bool isBoss)
    {
        enemy.isBoss = isBoss;
    }
    private void ShowHp(Player.PlayerType playerType, OnHit.OnHitModifier modifier)
    {
        // For example, a gun damage of 12.34 with a modifier of 1.5 gives 18.51, which is rounded
        // to one decimal as 18.5.
        float damage = GameData.Instance.ItemDataDictionary[GameData.Instance.currentGunLevel].damage * GetModifier(modifier);
        damage = (float)Math.Round(damage, 1);
        if (playerType == Player.PlayerType.SELF)
        {
            // Hits on the player replace the gun-based value and are not rounded.
            damage = 94 * GetModifier(modifier);
            Debug.Log("玩家受伤害: " + damage);
        }
        else
        {
            Debug.Log("武器等级/伤害: " + GameData.Instance.currentGunLevel + "/" + GameData.Instance.ItemDataDictionary[GameData.Instance.currentGunLevel].damage + " ......敌人" + modifier.ToString() + "受伤害: " + damage);
        }
        // Head hits pass true, which makes the popup red and larger and enables its first child.
        StartCoroutine(DamageEffect(playerType, damage, (modifier == OnHit.OnHitModifier.HEAD)));
        if (playerType == Player.PlayerType.SELF)
        {
            player.LoseHp(damage);

            hp_bar_left.fillAmount = player.GetHpRatio();

            if (player.GetHpRatio() <= 0)
            {
                hp_ratio_left.text = "0%";
            }
            else
            {
                // For example, a ratio of 0.4567 shows as "45.67%".
                hp_ratio_left.text = (player.GetHpRatio() * 100).ToString("0.00") + "%";
            }
        }
        else if (playerType == Player.PlayerType.ENEMY)
        {
            enemy.LoseHp(damage);

            hp_bar_right.fillAmount = enemy.GetHpRatio();

            if (enemy.GetHpRatio() <= 0)
            {
                hp_ratio_right.text = "0%";
            }
            else
            {
                hp_ratio_right.text = (enemy.GetHpRatio() * 100).ToString("0.00") + "%";
            }
        }
    }

    private IEnumerator DamageEffect(Player.PlayerType playerHit, float damage, bool headshot)
    {
        if (playerHit == Player.PlayerType.ENEMY)
        {
            TextMesh dmgTxt = Instantiate(enemyDamageText).GetComponent<TextMesh>();
            dmgTxt.text = damage.ToString();
            if (headshot)
            {
                dmgTxt.color = Color.red;
                dmgTxt.fontSize = 200;
                dmgTxt.transform.GetChild(0).gameObject.SetActive(true);
            }
            Color textColor = dmgTxt.color;
            dmgTxt.gameObject.SetActive(true);
            // Each frame the text rises by moveSpeed × deltaTime and loses fadeSpeed × deltaTime
            // of alpha. With fadeSpeed 0.5, a fully opaque number lasts about 2 seconds before it
            // is destroyed.
            while (textColor.a > 0)
            {
                dmgTxt.transform.position += new Vector3(0, Time.deltaTime * moveSpeed, 0);
                textColor.a -= Time.deltaTime * fadeSpeed;
                dmgTxt.color = textColor;
                yield return null;
            }
            Destroy(dmgTxt.gameObject);
        }
        else
        {
            TextMesh dmgTxt = Instantiate(selfDamageText).GetComponent<TextMesh>();
            dmgTxt.text = damage.ToString();
            if (headshot)
            {
                dmgTxt.color = Color.red;
                dmgTxt.fontSize = 200;
                dmgTxt.transform.GetChild(0).gameObject.SetActive(true);
            }
            Color textColor = dmgTxt.color;
            dmgTxt.gameObject.SetActive(true);
            while (textColor.a > 0)
            {

                dmgTxt.transform.position += new Vector3(0, Time.deltaTime * moveSpeed, 0);
                textColor.a -= Time.deltaTime * fadeSpeed;
                dmgTxt.color = textColor;

                yield return null;
            }
            Destroy(dmgTxt.gameObject);
        }

    }

    private float GetModifier(OnHit.OnHitModifier modifier)
    {
        switch (modifier)
        {
            case OnHit.OnHitModifier.ARM:

                return arm_modifier;
            case OnHit.OnHitModifier.BODY:

                return body_modifier;
            case OnHit.OnHitModifier.HEAD:

                return head_modifier;
            case OnHit.OnHitModifier.LEG:

                return leg_modifier;
            default:

                // Any value outside the four named regions deals unscaled damage.
                return 1;
        }
    }

    public void SetRandomEnemy()
    {
        // The same index selects both the enemy mesh and the characterList sprite, so the two
        // lists have to be in the same order.
        int randomInt = UnityEngine.Random.Range(0, GameData.Instance.characterList.Count);
        enemy.SetNewMesh(randomInt);
        GameManager.instance.uI.ChangeEnemyHead(GameData.Instance.characterList[randomInt].sprite);
        ResetEnemyHP();
    }

    public Player GetPlayer(Player.PlayerType type)
    {
        if (type == Player.PlayerType.SELF)
        {
            return player;
        }
        else
        {
            return enemy;
        }
    }

    private void SetOnHit()
    {
        FindAllBones(player.transform, player.transform);
        FindAllBones(enemy.transform, enemy.transform);
    }

    /// <summary>
    /// The recursion passes parent unchanged, so bones at any depth report the top-level Player.
    /// The root given to Init is the bone's direct parent. Names must match exactly.
    /// </summary>
    private void FindAllBones(Transform transform, Transform parent)
    {
        Player p = parent.GetComponent<Player>();

        foreach (Transform child in transform)
        {
            if (child.name == "Body_bone")
            {
                child.gameObject.AddComponent<OnHit>().Init(transform, p, OnHit.OnHitModifier.BODY);
            }
            else if (child.name == "Head_bone")
            {
                child.gameObject.AddComponent<OnHit>().Init(transform, p, OnHit.OnHitModifier.HEAD);
            }
            else if (child.name == "Left_Hand_bone" || child.name == "Right_Hand_bone")
            {
                child.gameObject.AddComponent<OnHit>().Init(transform, p, OnHit.OnHitModifier.ARM);
            }
            else if (child.name == "Left_Leg_bone" || child.name == "Right_Leg_bone")
            {
                child.gameObject.AddComponent<OnHit>().Init(transform, p, OnHit.OnHitModifier.LEG);
            }

            // Recursion also descends into matched bones, so bones nested under them are tagged
            // too.
            FindAllBones(child, parent);
        }
    }
}
