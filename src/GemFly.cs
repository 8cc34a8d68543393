using UnityEngine;

/// <summary>A gem flying to the gem counter; pooled in GameManager.gemFlyList like SeedFly.</summary>
public class GemFly : MonoBehaviour
{
    public void Init(Vector3 position)
    {
        gameObject.SetActive(true);
        GameManager.Instance.gemFlyList.Remove(this);
        transform.position = position;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.gemTxt.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            GameManager.Instance.gemFlyList.Add(this);
        });
    }
}
