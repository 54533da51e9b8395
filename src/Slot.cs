/*
 * An inventory slot that accepts dropped items and keeps GameData.HaveItemDictionary, which maps
 * slot index to item level, in step with the UI. A drop onto an empty slot moves the item, and a
 * drop onto an item of a different level swaps the two. A drop onto an item of equal level merges
 * both into one item a level higher, unless that level is already the highest. Update highlights
 * the slot while a drag hovers over it and shows the level of the item it holds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Slot : MonoBehaviour, IDropHandler
{
    [SerializeField]
    private Image slotImage;

    [SerializeField]
    private Color hoverColor;

    [SerializeField]
    private Text slotItemLevel;

    /// <summary>
    /// The slot's item is its first child, so a slot is treated as holding at most one item.
    /// </summary>
    public GameObject Item
    {
        get
        {
            if (transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    private Color baseColor;
    public int slotIndex;

    private void Start()
    {
        slotImage = GetComponent<Image>();
        baseColor = slotImage.color;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (!Item)
        {
            ItemDragHandler.itemBeingDragged.transform.SetParent(transform);

            // The old slot's entry is removed before the new one is written, so the item is never
            // recorded in two slots.
            GameData.Instance.HaveItemDictionary.Remove(
                ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex);

            ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex = slotIndex;

            GameData.Instance.HaveItemDictionary[slotIndex] =
                ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().level;
        }
        else if (ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().level != Item.gameObject.GetComponent<ItemDragHandler>().level)
        {
            //交换位置
            GameData.Instance.HaveItemDictionary[ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex] = Item.gameObject.GetComponent<ItemDragHandler>().level;

            // The target item takes the dragged item's old slot index, and the dragged item takes
            // this slot's.
            Item.gameObject.GetComponent<ItemDragHandler>().slotIndex = ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex;
            ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex = slotIndex;

            // After the index swap, this slot's entry takes the dragged item's level. The dragged
            // item's old entry already holds the target's level.
            GameData.Instance.HaveItemDictionary[slotIndex] =
                ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().level;

            // Item is read through the first child, so the target is moved to the dragged item's
            // former slot before the dragged item is parented here.
            Item.transform.SetParent(ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().GetSlotParent());

            ItemDragHandler.itemBeingDragged.transform.SetParent(transform);
        }
        else if (ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().level ==
                 Item.gameObject.GetComponent<ItemDragHandler>().level)
        {

            // During the tutorial, an equal-level drop advances the guide even when the merge is
            // then blocked at the highest level.
            if (GameData.Instance.isNoviceGuide == 1)
            {
                NoviceGuide.Instance.SetStep();
                NoviceGuide.Instance.finger.GetComponent<Image>().enabled = true;
            }
            //进行修改
            int itemLevel = Item.gameObject.GetComponent<ItemDragHandler>().level;
            int highestLevel = ItemDatabase.instance.GetHighestLevel();


            // At the highest level the drop changes nothing, and the dragged item is not parented
            // here.
            if (itemLevel == highestLevel)
            {
                //最高等级
                Debug.Log("Already MAX");
            }
            else
            {
                // For example, two level-3 items in slots 2 and 5, dropped onto slot 5, both lose
                // their entries and objects. A level-4 item is then added at this slot's sibling
                // index, which is assumed to equal slotIndex.
                GameData.Instance.HaveItemDictionary.Remove(
                    ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex);

                GameData.Instance.HaveItemDictionary.Remove(
                    Item.GetComponent<ItemDragHandler>().slotIndex);

                ItemDatabase.instance.currentItems.Remove(ItemDragHandler.itemBeingDragged);
                ItemDatabase.instance.currentItems.Remove(Item);

                Destroy(ItemDragHandler.itemBeingDragged);
                Destroy(Item);

                ItemDatabase.instance.AddItemInSlot(itemLevel + 1, transform.GetSiblingIndex(), false);

                ItemDatabase.instance.ItemUpgrade(transform.GetSiblingIndex(), itemLevel);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The hover colour shows only while a drag is in progress and the mouse is inside this
        // slot's rectangle.
        if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition) &&
            ItemDragHandler.itemBeingDragged != null)
        {
            slotImage.color = hoverColor;
        }
        else
        {
            slotImage.color = baseColor;
        }

        if (Item)
        {
            // The label reads the level from the Item component, while the drop logic reads it
            // from ItemDragHandler.
            slotItemLevel.text = " " + Item.GetComponent<Item>().level;
            slotItemLevel.gameObject.SetActive(true);
        }
        else
        {
            slotItemLevel.gameObject.SetActive(false);
        }

    }

}
