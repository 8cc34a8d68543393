using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The splash: fills the loading bar (textSPL shows it as a percent), then opens the farm, scene 1.
public class splLoad : MonoBehaviour
{
    public static splLoad Instance;
    public GameObject btnFacebook;
    public Image bar;
    public float timeLoad = 3f;
    private bool loading;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        bar.fillAmount = 0f;
        // A player already signed in needs no button; CheckLogin also fetches a missing name.
        btnFacebook.SetActive(!Fbcontrol.Instance.CheckLogin());
    }

    private void Update()
    {
        bar.fillAmount = Mathf.Min(1f, bar.fillAmount + Time.deltaTime / timeLoad);
        // A cloud load started by the button finishes first (it opens the farm itself once loaded).
        if (bar.fillAmount >= 1f && !loading && (SaveGame.Instance == null || !SaveGame.Instance.syncing))
        {
            loading = true;
            SceneManager.LoadScene(1);
        }
    }

    // The Facebook button: sign in, then bring the cloud save (Fbcontrol's sync branch).
    public void LoginFacebook()
    {
        Fbcontrol.Instance.FbLoginSync = true;
        Fbcontrol.Instance.FbLogin();
    }
}
