/*
 * Drives a six-step tutorial: each SetStep call performs the step numbered currentStep and then
 * advances it. A step moves one or two stepObj targets out of their parent and into this object,
 * points the animated finger at them, and returns the previous target to the parent saved in
 * stepParentObj. Other scripts reach the guide through the static Instance set in Awake and call
 * SetStep after the player acts. Step 6 restores the last target and sets GameData's isNoviceGuide
 * to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NoviceGuide : MonoBehaviour
{ 
    /// <summary>
    /// Assigned in Awake with no existing-instance check, so the last guide to wake is the one
    /// Instance returns.
    /// </summary>
    private static NoviceGuide m_Instance = null;
    public int currentStep;
    public Transform finger; 
    private Animator animator;
    public Transform[] stepObj;
    /// <summary>
    /// Only one original parent is remembered at a time. Step 3 lifts stepObj[1] and stepObj[2]
    /// together, and step 4 returns both to the parent of stepObj[1].
    /// </summary>
    private Transform stepParentObj;

    public static NoviceGuide Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        m_Instance = this;
        animator = finger.GetComponent<Animator>();
    }

    void Start()
    {
        SetStep();
    }

    public void SetStep()
    {
        if (currentStep == 1)
        {
            animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            // The finger is placed 50 units below the target so that it points at the target
            // without covering it.
            finger.position = stepObj[4].position + new Vector3(0f, -50f, 0f);
            animator.SetBool("ClickBool", true);
            stepParentObj = stepObj[4].parent;
            stepObj[4].parent = gameObject.transform;
            stepObj[4].SetSiblingIndex(1);
        }
        else if (currentStep == 2)
        {
            animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            finger.position = stepObj[0].position + new Vector3(0f, -50f, 0f);
            animator.SetBool("ClickBool", true);
            // The step-1 target must be restored before stepParentObj is overwritten on the lines
            // below, or its original parent would be lost.
            stepObj[4].parent = stepParentObj;
            stepObj[4].SetAsLastSibling();
            stepParentObj = stepObj[0].parent;
            stepObj[0].parent = gameObject.transform;
            stepObj[0].SetSiblingIndex(1);
        }
        else if (currentStep == 3)
        {
            // Step 3 switches from the click animation to the move animation and keeps the
            // animator running even when it is culled.
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            animator.SetBool("MoveBool", true);
            animator.SetBool("ClickBool", false);
            stepObj[0].parent = stepParentObj;
            stepObj[0].SetSiblingIndex(0);

            stepParentObj = stepObj[1].parent;
            stepObj[1].parent = gameObject.transform;
            stepObj[2].parent = gameObject.transform;

            stepObj[1].SetSiblingIndex(1);
            stepObj[2].SetSiblingIndex(2);
        }
        else if (currentStep == 4)
        {
            animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            finger.position = stepObj[3].position + new Vector3(0f, -50f, 0f);
            animator.SetBool("ClickBool", true);
            animator.SetBool("MoveBool", false);
            stepObj[1].parent = stepParentObj;
            stepObj[2].parent = stepParentObj;

            stepObj[1].SetSiblingIndex(0);
            stepObj[2].SetSiblingIndex(1);

            stepParentObj = stepObj[3].parent;
            stepObj[3].parent = gameObject.transform;
            stepObj[3].SetSiblingIndex(1);
        }
        else if (currentStep == 5)
        {
            finger.position = stepObj[4].position + new Vector3(0f, -50f, 0f);
            stepObj[3].parent = stepParentObj;
            stepObj[3].SetAsLastSibling();
            stepParentObj = stepObj[4].parent;
            stepObj[4].parent = gameObject.transform;
            stepObj[4].SetSiblingIndex(1);
        }
        else if (currentStep == 6)
        { 
            stepObj[4].parent = stepParentObj;
            stepObj[4].SetAsLastSibling(); 
            GameData.Instance.isNoviceGuide = 0;
        }
        // Start runs step 1 and leaves currentStep at 2. After step 6, later values match no
        // branch and only keep incrementing.
        currentStep += 1;

    }
}
