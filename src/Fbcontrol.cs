/*
 * Connects the game to the Facebook SDK. Awake starts or activates the SDK, FbLogin asks for read
 * permissions, and AuthCallback routes the login result. After a successful login it requests the
 * player's name, which GetFacebookData stores in PlayerPrefs before starting an avatar download.
 * FbLoginSync chooses whether a login reloads save data or fetches leaderboard data, and other
 * scripts reach the component through the static Instance.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fbcontrol : MonoBehaviour
{
    #region FB Flow

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened component.
    /// </summary>
    public static Fbcontrol Instance;
    /// <summary>
    /// True makes a successful login reload save data; false makes it fetch leaderboard data and
    /// show an error panel on failure.
    /// </summary>
    public bool FbLoginSync = false;
    public string newIS;

    private int index;

    private string userId = null;

    public string UserId
    {
        get
        {
            // Filled lazily from the current access token on the first read; AuthCallback also
            // sets it right after login.
            if (userId == null)
            {
                userId = AccessToken.CurrentAccessToken.UserId;
                return userId;
            }
            else
            {
                return userId;
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        if (!FB.IsInitialized)
            FB.Init(() =>
                {
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp();
                    }
                    else
                    {
                        Debug.LogError("Couldn't initialize");
                    }
                },
                delegate(bool isGameShow)
                {
                    // False means the SDK is covering the game, so a time scale of 0 freezes
                    // time-based updates until it is shown again.
                    if (!isGameShow)
                        Time.timeScale = 0;
                    else
                        Time.timeScale = 1;
                }
            );
        else
            FB.ActivateApp();
    }

    public string GetId
    {
        get
        {
            // Decodes a fixed base64 string as UTF-8 text and returns it; the decoding is repeated
            // on every read.
            string base64 = "aHR0cDovL3ZwczQuaWthbWUudm4vc2VydmljZS90dWFuZHEvYnVkZmFybWlkbGUvaW5kZXgucGhwP2luZGV4PXVzZXImYWN0aW9uPQ==";
            byte[] data = Convert.FromBase64String(base64);
            base64 = System.Text.Encoding.UTF8.GetString(data);
            return base64;
        }
    }

    public void FbLogin()
    {
        var perms = new List<string>() {
            "public_profile", "email", "user_friends"
        };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    public bool CheckLogin()
    {
        // The name is requested only when none is stored, which refills it after a login kept from
        // an earlier session; the login state is returned either way.
        if (FB.IsLoggedIn && PlayerPrefs.GetString("UserName") == string.Empty)
            FB.API("/me?fields=name", HttpMethod.GET, GetFacebookData);
        return FB.IsLoggedIn;
    }

    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Set before the graph request so that GetFacebookData's read of UserId sees this id.
            userId = AccessToken.CurrentAccessToken.UserId;
            FB.API("/me?fields=name", HttpMethod.GET, GetFacebookData);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
            PlayerPrefs.SetInt("loginFB", 1);
            if (FbLoginSync)
            {
                // The Facebook button of splLoad is hidden only in the scene at build index 0.
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    splLoad.Instance.btnFacebook.SetActive(false);
                }

                SaveGame.Instance.GetDataCurrent();
                SaveGame.Instance.LoadBt();
            }
            else
            {
                GameManager.Instance.GetDataTopNormal();
                GameManager.Instance.GetDataTopIAP();
            }
        }
        else if (!FbLoginSync)
        {
            // A failed or cancelled login in leaderboard mode opens the rank panel and shows a
            // network error.
            GameManager.Instance.panelRank.SetActive(true);
            ControlPanelRank.Instance.networkError();
        }
    }

    private void GetFacebookData(IGraphResult result)
    {
        // The "name" key exists because the request asked for fields=name.
        PlayerPrefs.SetString("UserName", result.ResultDictionary["name"].ToString());
        // The avatar URL is built from UserId and asks for a 128 by 128 image.
        TestFilesDownloadAudio.Instanse.url =
            "https://graph.facebook.com/" + Instance.UserId + "/picture?type=large&redirect=true&width=128&height=128";
        TestFilesDownloadAudio.Instanse.loadAvatar();
    }

    public void FbLogout()
    {
        FB.LogOut();
    }

    public void ShareFb()
    {
        FB.ShareLink(
            new Uri("https://play.google.com/store/apps/details?id=com.bud.farm.green.idle.khalifa.hempire"),
            "Get High with me!",
            "Good Farm game Idle Bud Farm!",
            new Uri("https://lh3.googleusercontent.com/Ts1YSl2EcJ2uRI_A_RYoGuN7wKWlSRcWteATDcNS27WfiTXDWJWgXI5GieyFdgeuNsM=w1024-h500"), callbackShare);
    }

    private void callbackShare(IShareResult result)
    {
        Debug.Log(result.ToString());
    }

    #endregion
}
