using UnityEngine;

/// <summary>
/// Turns this object to face target every frame. With no target set, the object keeps its last
/// rotation.
/// </summary>
public class AlwaysLookAt : MonoBehaviour
{
    [SerializeField] private Transform target; // 目標物
    [SerializeField] private bool lockXRotation; // 鎖定X軸方向


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame

    void Update()
    {
        // 如果目標物存在就面向目標物
        if (target != null)
        {
            transform.LookAt(target);
            // 如果有設定鎖定X軸的話就鎖定
            if (lockXRotation)
            {
                transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z);
            }
        }
    }
}
