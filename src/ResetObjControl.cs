using System;
using UnityEngine;

/// <summary>
/// A harvested crop flying into the truck at harvest season; pooled in
/// GameManager.resetObjControls. Each arrival loads the truck one step further; callBack marks the
/// crops that report to GameManager.ThungCallBack.
/// </summary>
public class ResetObjControl : MonoBehaviour
{
    public SpriteRenderer spr;

    public void Init(Sprite s, Vector3 pos, bool callBack)
    {
        GameManager gm = GameManager.Instance;
        gameObject.SetActive(true);
        gm.resetObjControls.Remove(this);
        spr.sprite = s;
        transform.position = pos;
        LeanTween.move(gameObject, gm.animXe.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            gm.resetObjControls.Add(this);
            gm.sprProfitXe.sprite = gm.profitXe[Math.Min(Array.IndexOf(gm.profitXe, gm.sprProfitXe.sprite) + 1, gm.profitXe.Length - 1)];
            if (callBack) gm.ThungCallBack();
        });
    }
}
