using UnityEngine;

/// <summary>The drone over the farm: it hovers up and down around where it was placed.</summary>
public class FlyCam : MonoBehaviour
{
    public float speed = 2f;
    public float range = 0.2f;
    Vector3 start;

    void Start()
    {
        start = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = start + Vector3.up * Mathf.Sin(Time.time * speed) * range;
    }
}
