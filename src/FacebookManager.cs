/*
 * Starts the Facebook SDK when the component wakes and exposes the last woken component through
 * Instance. Once initialization succeeds, either at once or in InitCallback, the app is activated.
 * OnHideUnity pauses game time while the SDK hides the game and resumes it afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    static FacebookManager m_Instance = null;

    private List<string> perms;

    public FacebookManager()
    {
        perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
    }

    public static FacebookManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
        // An SDK that is already initialized only needs the app activated again.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    void Start()
    {
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Setting Time.timeScale to 0 freezes time-based updates while the game is hidden.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void OnLogAppEvent(string eventName, float num = 0, Dictionary<string, object> parameters = null)
    {
        FB.LogAppEvent(eventName, num, parameters);
    }

    void AuthCallback(ILoginResult result)
    {
        // Any result without a logged-in user is reported as a cancellation. On success, each
        // granted permission is logged.
        if (FB.IsLoggedIn)
        {                    
            AccessToken token = AccessToken.CurrentAccessToken;
            foreach (string perm in token.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }
}
