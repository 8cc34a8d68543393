/*
 * Fetches the image at url with UnityWebRequest in a coroutine, writes its bytes to
 * Application.persistentDataPath and turns them into a sprite for SaveGame's avatar image and,
 * when a GameManager exists, its two HUD avatars. Awake stores the latest instance in the static
 * Instanse.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class TestFilesDownloadAudio : MonoBehaviour
{
    public static TestFilesDownloadAudio Instanse;
    public string url;

    private void Awake()
    {
        Instanse = this;
    }

    // Downloads the Facebook picture at url and keeps it as ava.png, which GameManager.DisplayAva reads first.
    public void loadAvatar()
    {
        StartCoroutine(Download());
    }

    private IEnumerator Download()
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            // Resumes once the request completes; the using block disposes the request on every
            // exit, including yield break.
            yield return www.SendWebRequest();
            // Offline or refused: the avatar keeps its blank sprite.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Avatar download failed: " + www.error);
                yield break;
            }
            byte[] bytes = www.downloadHandler.data;
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "ava.png"), bytes);
            Sprite sprite = ToSprite(bytes);
            SaveGame.Instance.imgAva.sprite = sprite;
            if (GameManager.Instance != null)
            {
                GameManager.Instance.uIControl.ImgAvaStoner.sprite = sprite;
                GameManager.Instance.uIControl.ImgAvaStats.sprite = sprite;
            }
        }
    }

    public static Sprite ToSprite(byte[] bytes)
    {
        // The 2x2 size is only initial: LoadImage resizes the texture to the decoded image.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(bytes);
        return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
    }
}
