using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadControl : MonoBehaviour
{
    public static ReloadControl Instance;

    private void Awake()
    {
        Instance = this;
    }

    // Builds the farm scene again from the saved PlayerPrefs (after a harvest reset).
    public void Load()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
