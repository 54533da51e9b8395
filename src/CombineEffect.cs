/*
 * Plays a merge animation over an inventory slot. Two copies of the item's level sprite slide
 * apart horizontally and then slide back together. After that the slot's first child is shown and
 * a combine animation plays. PlayLevelUpEffect is the entry point: it sets the sprites, starts the
 * coroutine and plays the combine sound at once, not when the motion ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CombineEffect : MonoBehaviour
{
    #region Field
    [SerializeField] private Transform invPanel;
    private Transform slotTransform;
    private Sprite itemImage;
    [SerializeField] private Transform item1;
    [SerializeField] private Transform item2;
    [SerializeField] private float mergeWidth;
    [SerializeField] private float outSpeed;
    [SerializeField] private float inSpeed;
    [SerializeField] private int yOffset;
    [SerializeField] private Animator combineAnim;

    private float timer;
    #endregion

    #region Custom method


    public void PlayLevelUpEffect(int slotindex, int itemLevel)
    {
        ChangeItemImage(itemLevel);
        StartCoroutine(PlayMergeEffect(slotindex));
        AudioManager.instance.Combine();
    }

    private void ChangeItemImage(int itemLevel)
    {
        itemImage = ItemDatabase.instance.GetItemImage(itemLevel);
        item1.gameObject.GetComponent<Image>().sprite = itemImage;
        item2.gameObject.GetComponent<Image>().sprite = itemImage;

    }

    IEnumerator PlayMergeEffect(int slotindex)
    {
        ActiveItemGameobject(true);
        // Both copies and the animator start at this object's position, raised by yOffset.
        item1.position = new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z);
        item2.position = new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z);
        combineAnim.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z);



        // The copies move apart until item1 is mergeWidth left of this object's x. For example, a
        // mergeWidth of 100 at an outSpeed of 500 takes about 0.2 s.
        while (transform.position.x - item1.position.x < mergeWidth)
        {

            item1.position -= new Vector3(outSpeed * Time.deltaTime, 0, 0);
            item2.position += new Vector3(outSpeed * Time.deltaTime, 0, 0);
            yield return null;
        }
        // The copies move back until item1 reaches or passes this object's x, so it may overshoot
        // by one frame's step.
        while (transform.position.x - item1.position.x > 0)
        {
            item1.position += new Vector3(inSpeed * Time.deltaTime, 0, 0);
            item2.position -= new Vector3(inSpeed * Time.deltaTime, 0, 0);
            yield return null;
        }
        ActiveItemGameobject(false);
        ItemDatabase.instance.GetSlotTransform(slotindex).GetChild(0).gameObject.SetActive(true);

        combineAnim.Play("combine");

     

    }

    private void ActiveItemGameobject(bool active)
    {
        item1.gameObject.SetActive(active);
        item2.gameObject.SetActive(active);
    }

    #endregion
}
