/*
 * Lets a placed gun be dragged between slots. Starting a drag lifts the gun out of its slot and
 * pauses its income. Ending the drag puts it back unless it now sits under a different slot.
 * itemBeingDragged is shared, so the trash can tell what is being held.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 添加组件, 及其关键
/// </summary>
public class ItemDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static GameObject itemBeingDragged;

    public int level;

    private Vector3 startPosition;
    private Transform startParent;

    public Transform panelParent;

    public int slotIndex;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (GameData.Instance.isNoviceGuide == 1)
            NoviceGuide.Instance.finger.GetComponent<Image>().enabled = false;
        
        itemBeingDragged = gameObject;

        startPosition = transform.position;
        startParent = transform.parent;
        // While dragged, the gun is reparented to panelParent. Turning off blocksRaycasts lets the
        // pointer reach the slots and the trash beneath it.
        transform.SetParent(panelParent);
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        // Disabling the Item pauses its income timer during the drag.
        gameObject.GetComponent<Item>().enabled = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (GameData.Instance.isNoviceGuide == 1)
            NoviceGuide.Instance.finger.GetComponent<Image>().enabled = true;
        itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // If the gun is still under its old slot, or under something that is not a slot, it snaps
        // back to its start position. In the second case it also returns to its start slot.
        if (transform.parent == startParent || transform.parent.GetComponent<Slot>() == null)
        {
            transform.position = startPosition;
        }

        if (transform.parent.GetComponent<Slot>() == null)
        {
            transform.SetParent(startParent);
        }

        gameObject.GetComponent<Item>().enabled = true;
    }
    /// <summary>
    /// 道具被放在其他格子里会获取正确的父对象
    /// </summary>
    public Transform GetSlotParent()
    {
        // The slot that the current or last drag started from.
        return startParent;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
