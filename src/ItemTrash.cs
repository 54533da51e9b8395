/*
 * Sells a gun dropped onto it. The gun's slot is cleared, its level's base price is refunded, and
 * it leaves the placed-gun list and is destroyed. Then the icon pulses and a sound and animation
 * play. The icon shows only while a gun is being dragged, and it takes hoverColor while the
 * pointer is over it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ItemTrash : MonoBehaviour, IDropHandler
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Color hoverColor;
    private Color baseColor;

    [SerializeField]
    private float expandScaleMin;
    [SerializeField]
    private float expandScaleMax;
    [SerializeField]
    private float expandSpeed;

    [SerializeField]
    private Animator animator;

    public void OnDrop(PointerEventData eventData)
    {
        // The slot entry is removed so the slot counts as empty. Dropping the gun from
        // currentItems keeps IncomeSystem from touching the destroyed object.
        GameData.Instance.HaveItemDictionary.Remove(ItemDragHandler.itemBeingDragged.GetComponent<ItemDragHandler>().slotIndex);
        IncomeSystem.instance.AddCoin(GameData.Instance.ItemDataDictionary[ItemDragHandler.itemBeingDragged.GetComponent<Item>().level].price);
        ItemDatabase.instance.currentItems.Remove(ItemDragHandler.itemBeingDragged);
        Destroy(ItemDragHandler.itemBeingDragged);
        StartCoroutine(ExpandIcon());
    }
    // Use this for initialization
    void Start()
    {
        if (!icon)
        {
            icon = GetComponent<Image>();
        }

        // The start colour is kept so it can be restored after hovering.
        baseColor = icon.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (ItemDragHandler.itemBeingDragged != null)
        {
            icon.enabled = true;
        }
        else
        {
            icon.enabled = false;
        }

        if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition) && ItemDragHandler.itemBeingDragged != null)
        {
            icon.color = hoverColor;
        }
        else
        {
            icon.color = baseColor;
        }
    }

    IEnumerator ExpandIcon()
    {
        // Each frame, the scale is multiplied by 1 + expandSpeed × deltaTime until x reaches
        // expandScaleMax, then divided the same way down to expandScaleMin. icon.enabled is set
        // every frame because Update hides the icon once nothing is dragged. Coroutines resume
        // after Update, so this setting is the one that holds.
        while(transform.localScale.x < expandScaleMax)
        {
            icon.enabled = true;
            transform.localScale *= 1 + expandSpeed * Time.deltaTime;
            yield return null;
        }
        while(transform.localScale.x > expandScaleMin)
        {
            icon.enabled = true;
            transform.localScale /= 1 + expandSpeed * Time.deltaTime;
            yield return null;
        }
        AudioManager.instance.Recycle();
        if (animator) animator.Play("sell");
        icon.enabled = false;
    }
}
