using UnityEngine;

public class takeData : MonoBehaviour
{
    public static takeData Instance;
    // This build's update number: GameManager shows the update popup once when it exceeds the stored "GameVersion".
    public int indexUpdate;

    private void Awake()
    {
        Instance = this;
    }
}
