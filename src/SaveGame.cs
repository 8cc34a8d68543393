using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The cloud save of a Facebook player: the two PlayerPrefs save strings "data" and "dataconfig" on the game's server.
public class SaveGame : MonoBehaviour
{
    public static SaveGame Instance;
    // The player's avatar (TestFilesDownloadAudio fills it; the stats panel copies it).
    public Image imgAva;
    // True while a cloud load is under way; the splash waits for it.
    public bool syncing;
    private string data, dataconfig;

    [Serializable]
    private class CloudData
    {
        public string data;
        public string dataconfig;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        string path = Path.Combine(Application.persistentDataPath, "ava.png");
        if (File.Exists(path))
            imgAva.sprite = TestFilesDownloadAudio.ToSprite(File.ReadAllBytes(path));
    }

    // Uploads the save strings that the caller has just written to PlayerPrefs.
    public void SaveData()
    {
        StartCoroutine(Upload(PlayerPrefs.GetString("data"), PlayerPrefs.GetString("dataconfig")));
    }

    // Takes the current progress: the farm's live state when it runs, else the stored save.
    public void GetDataCurrent()
    {
        GameManager gm = GameManager.Instance;
        if (gm != null && gm.listGroundData != null)
        {
            PlayerPrefs.SetString("data", JsonUtility.ToJson(gm.listGroundData));
            PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(gm.dataConfig));
        }
        data = PlayerPrefs.GetString("data");
        dataconfig = PlayerPrefs.GetString("dataconfig");
    }

    // Loads the cloud save over the local one and restarts the farm with it; with no cloud save yet, uploads the current progress.
    public void LoadBt()
    {
        StartCoroutine(Download());
    }

    private IEnumerator Upload(string saveData, string saveConfig)
    {
        WWWForm form = new WWWForm();
        form.AddField("facebook_id", Fbcontrol.Instance.UserId);
        form.AddField("data", saveData);
        form.AddField("dataconfig", saveConfig);
        using (WWW www = new WWW(Fbcontrol.Instance.GetId + "savedata", form))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
                Debug.Log("Cloud save failed: " + www.error);
        }
    }

    private IEnumerator Download()
    {
        syncing = true;
        using (WWW www = new WWW(Fbcontrol.Instance.GetId + "loaddata&facebook_id=" + Fbcontrol.Instance.UserId))
        {
            yield return www;
            CloudData cloud = null;
            // The answer starts with the three bytes of a UTF-8 byte order mark.
            if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 3)
                cloud = JsonUtility.FromJson<CloudData>(System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3));
            if (cloud != null && !string.IsNullOrEmpty(cloud.dataconfig))
            {
                PlayerPrefs.SetString("data", cloud.data);
                PlayerPrefs.SetString("dataconfig", cloud.dataconfig);
                PlayerPrefs.Save();
                SceneManager.LoadScene(1);
                yield break;
            }
            if (string.IsNullOrEmpty(www.error))
                StartCoroutine(Upload(data, dataconfig));
            else
                Debug.Log("Cloud load failed: " + www.error);
        }
        syncing = false;
    }
}
