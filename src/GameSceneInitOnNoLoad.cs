/*
 * Initialises the Android controller, and optionally the timed ads after it, in Awake for scenes
 * reached without the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneInitOnNoLoad : MonoBehaviour
{
    [SerializeField]
    private bool OnLoadEAC;
    [SerializeField]
    private bool OnLoadTimeAd;
    private void Awake()
    {

        if (OnLoadEAC)
        {
            ExternalAndroidController.Inter.Init();
            if (OnLoadTimeAd)
            {
                GameTimeController.Inter.Init();
            }
           
        }
        

    }
}
