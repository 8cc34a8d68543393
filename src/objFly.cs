using UnityEngine;

/// <summary>A reward icon flying from one point to another, then gone (the wheel's prizes).</summary>
public class objFly : MonoBehaviour
{
    public void Init(Vector3 start, Vector3 end)
    {
        transform.position = start;
        LeanTween.move(gameObject, end, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => Destroy(gameObject));
    }
}
