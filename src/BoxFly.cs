using UnityEngine;

/// <summary>A dropped mystery box flying to the box button; pooled in GameManager.boxFlyList like SeedFly.</summary>
public class BoxFly : MonoBehaviour
{
    public void Init(Vector3 position)
    {
        gameObject.SetActive(true);
        GameManager.Instance.boxFlyList.Remove(this);
        transform.position = position;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.btnBox.transform.position, 1.5f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            GameManager.Instance.boxFlyList.Add(this);
        });
    }
}
