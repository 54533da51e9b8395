/*
 * Holds one character's identity and bonus values, filled either field by field or from a
 * CharacterData record, and keeps obj pointing at its own GameObject.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    #region Field
    public int id;
    public string name;
    public int achievementId;
    public int boss;
    public string info;

    public Sprite sprite;
    public GameObject obj;
    public float bulletIncrease;
    public float incomeIncrease;
    public float damageIncrease;

    #endregion

    #region Unity method
    // Start is called before the first frame update
    void Start()
    {
        obj = gameObject;
    }

 

    #endregion
    #region Custom method

    public void InitCharacter(CharacterData data,Sprite _sprite)
    {
        // Copies every field of data through the full overload, with the sprite supplied
        // separately.
        InitCharacter(data.id, data.name, data.achievementId, data.boss, data.info, _sprite, data.bulletIncrease, data.incomeIncrease, data.damageIncrease);
    }


    public void InitCharacter(int _id, string _name, int _achievementId, int _boss, string _info, Sprite _sprite, float _bullet, float _income, float _damage)
    {
        id = _id;
        // Sets this class's own name field, which hides the inherited Object.name, so the
        // GameObject's name stays unchanged.
        name = _name;
        achievementId=_achievementId;

       
        info = _info;
        boss = _boss;
        sprite = _sprite;
        obj = gameObject;
        bulletIncrease = _bullet;
        incomeIncrease = _income;
        damageIncrease = _damage;
    }


    #endregion
}
