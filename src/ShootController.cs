/*
 * Sizes the crosshair's wandering area to the shooting panel. On Start it passes half of
 * shootingBounds' sizeDelta to the crosshair's RandomMove, which then picks targets within ±x by
 * ±y.
 */
using UnityEngine;

public class ShootController : MonoBehaviour
{
    [SerializeField]
    private RectTransform shootingBounds;

    [SerializeField]
    private GameObject crosshair;

    // Use this for initialization
    void Start()
    {
        SetCrosshairBounds();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Fire()
    {

    }

    private void SetCrosshairBounds()
    {
        Vector2 bounds = shootingBounds.sizeDelta;
        crosshair.GetComponent<RandomMove>().SetBounds(bounds.x / 2, bounds.y / 2);

    }
}
