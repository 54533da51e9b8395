/*
 * Applies one of three ambient, fog and camera background presets to RenderSettings and the
 * assigned camera. SceneChanger calls FogAmbient_ColorChange with the active scene's index, and
 * fog is always switched on.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class Fog_control : MonoBehaviour
{

    public int TypeNum;
    public Camera camera;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void FogAmbient_ColorChange(int TypeNum)
	{
        // Random.Range with ints excludes 3, so an out-of-range type such as 3 or -1 becomes 0, 1
        // or 2 at random.
        if (TypeNum < 0 || TypeNum > 2)
            TypeNum = Random.Range(0, 3);

        RenderSettings.fog = true;

        
            if (TypeNum == 0)
		{
            RenderSettings.ambientSkyColor = new Color(0.536f, 0.536f, 0.535f);
            // Only preset 0 uses linear fog with start and end distances; presets 1 and 2 use
            // exponential fog with density 0.003 and leave the distances as they were.
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogColor = new Color(255f / 255f, 218f / 255f, 137f / 255f);
            RenderSettings.fogStartDistance = 0f;
            RenderSettings.fogEndDistance = 300f;
            camera.backgroundColor = new Color(1f, 225f / 255f, 173f / 255f);

        }

        if (TypeNum == 1)
		{
            RenderSettings.ambientSkyColor = new Color(0.93f, 0.707f, 0.707f);
            RenderSettings.fogMode = FogMode.Exponential;
            RenderSettings.fogColor = new Color(1f, 82 / 255f, 53 / 255f);
            RenderSettings.fogDensity = 0.003f;

            camera.backgroundColor = new Color(221f / 255f, 137f / 255f, 31f / 255f);

        }

        if (TypeNum == 2)
		{
            RenderSettings.ambientSkyColor = new Color(0.52f, 0.626f, 0.852f);
            RenderSettings.fogMode = FogMode.Exponential;
            RenderSettings.fogColor = new Color(208f / 255f, 228f / 255f, 1f);
            RenderSettings.fogDensity = 0.003f;
            camera.backgroundColor = new Color(136f / 255f, 170f / 255f, 218f / 255f);
            
        }

           
    }

   
}
