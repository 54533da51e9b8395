using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Walks every slot when a change happens; no action is taken yet on what it finds.
/// </summary>
public class Inventory : MonoBehaviour, IHasChanged
{
    [SerializeField]
    private Transform slots;

    public void HasChanged()
    {
        // Each child of slots must have a Slot component.
        foreach (Transform slotTransform in slots)
        {
            GameObject item = slotTransform.GetComponent<Slot>().Item;
            if (item)
            {
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        HasChanged();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
