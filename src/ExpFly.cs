using UnityEngine;

/// <summary>An experience star flying to the level bar; pooled in GameManager.expFlyList like SeedFly.</summary>
public class ExpFly : MonoBehaviour
{
    public void Init(Vector3 position)
    {
        gameObject.SetActive(true);
        GameManager.Instance.expFlyList.Remove(this);
        transform.position = position;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.expControl.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            GameManager.Instance.expFlyList.Add(this);
        });
    }
}
