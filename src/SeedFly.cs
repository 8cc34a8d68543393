/*
 * Reusable fly-to-UI effect: Init takes the object out of seedFlyList, tweens it from position to
 * seedAnim over one second, then hides it, puts it back in the list and plays seedAnim's scalenhe
 * animation.
 */
using UnityEngine;

public class SeedFly : MonoBehaviour
{
    public void Init(Vector3 position)
    {
        gameObject.SetActive(true);
        if (GameManager.Instance.seedFlyList.Contains(this))
        {
            GameManager.Instance.seedFlyList.Remove(this);
        }
        transform.position = position;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.seedAnim.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            GameManager.Instance.seedFlyList.Add(this);
            GameManager.Instance.uIControl.seedAnim.Play("scalenhe");
        });
    }
}
