using UnityEngine;

/// <summary>The TV speaker (GameManager.loaTivi): loaBat turns its playing notes on and off.</summary>
public class LoaTivi : MonoBehaviour
{
    public GameObject sound;

    public bool loaBat
    {
        get { return sound.activeSelf; }
        set { sound.SetActive(value); }
    }
}
