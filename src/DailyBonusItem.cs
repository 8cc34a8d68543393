using UnityEngine;

/// <summary>
/// Empty behaviour with no state or per-frame work yet.
/// </summary>
public class DailyBonusItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
