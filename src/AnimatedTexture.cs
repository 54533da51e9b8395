using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{

    public Texture2D[] frames;
    public float fps = 30.0f;

    int frameIndex;
    [SerializeField] MeshRenderer rendererMy;
    public bool playOnce;
    void OnEnable()
    {
        // This writes to sharedMaterial, so every renderer using that material changes too. frames
        // must not be empty.
        rendererMy.sharedMaterial.SetTexture("_MainTex", frames[0]);
        frameIndex = 0;
        NextFrame();
        InvokeRepeating("NextFrame", 1 / fps, 1 / fps);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void NextFrame()
    {
        rendererMy.sharedMaterial.SetTexture("_MainTex", frames[frameIndex]);
        frameIndex = (frameIndex + 1) % frames.Length;
        // With playOnce, wrapping back to frame 0 disables the component after a single pass.
        // Enabling it again restarts from frame 0 through OnEnable.
        if (playOnce && frameIndex == 0)
            enabled = false;
    }
}
