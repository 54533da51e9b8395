/*
 * Tags one body part of a Player with a hit region. playerHit raises the static Hit event with
 * that player's type and region so that a listener can apply the damage.
 */
using UnityEngine;

public class OnHit : MonoBehaviour
{
    public delegate void OnHitAction(Player.PlayerType playerType, OnHitModifier modifier);

    public enum OnHitModifier
    {
        HEAD = 1, BODY = 2, ARM = 3, LEG = 4
    }

    [SerializeField]
    private Transform playerRoot;

    [SerializeField]
    private Player player;

    public OnHitModifier modifier;

    public static OnHitAction Hit;

    public void Init(Transform root, Player _player, OnHitModifier hitModifier)
    {
        playerRoot = root;
        player = _player;
        modifier = hitModifier;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void playerHit()
    {
        // Hit is a static delegate that stays null until something subscribes, so it must have a
        // listener before this runs.
        Hit(player.type, modifier);
    }
}
