/*
 * Takes a pooled coin off the free list, tweens it for one second toward the coin counter, then
 * hides it, puts it back in the pool and pulses the counter.
 */
using UnityEngine;

/// <summary>A coin flying to the coin counter; pooled in GameManager.coinFlyList like SeedFly.</summary>
public class CoinFly : MonoBehaviour
{
    public void Init(Vector3 position)
    {
        gameObject.SetActive(true);
        GameManager.Instance.coinFlyList.Remove(this);
        transform.position = position;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.coinAnim.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            GameManager.Instance.coinFlyList.Add(this);
            GameManager.Instance.uIControl.coinAnim.Play("scalenhe");
        });
    }
}
