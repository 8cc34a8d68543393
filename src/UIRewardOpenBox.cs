/*
 * Shows a box opening and the pieces it gives. openHop plays the box's Spine open animation and,
 * on its first completion, switches to a looping idle, plays the tier sound and starts
 * GameManager.delayOpenBox. Change spawns one piece card under content, marks it new or duplicate,
 * and crops the product texture to that piece's cell. Close destroys the spawned cards and hides
 * the panel.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardOpenBox : MonoBehaviour
{
    public manhOpenBox manhCrops;
    public SkeletonGraphic animHop;
    public RectTransform content;
    public GameObject close;
    /// <summary>
    /// Tier sound index last set by Change, 0 to 4, read by ActiveProduct.
    /// </summary>
    int indexAudio;
    /// <summary>
    /// Set once the open animation completes; cleared each time the panel is enabled.
    /// </summary>
    public bool open;

    private void OnEnable()
    {
        open = false;
    }

    public void openHop(string nameHop, int indexerManh)
    {
        if (close.activeInHierarchy)
        {
            close.SetActive(false);
        }
        
        // The skin is set before Initialize(true) so the rebuilt skeleton uses it.
        animHop.initialSkinName = nameHop;
        animHop.Initialize(true);
        animHop.AnimationState.SetAnimation(0, "Open", false);

        // A new handler is added on each call, and Complete also fires at the end of every Idle 2
        // loop; the open check lets only the first completion since OnEnable act.
        animHop.AnimationState.Complete += a =>
        {
            if (!open)
            {

                animHop.AnimationState.SetAnimation(0, "Idle 2", true);
                // ActiveProduct reads indexAudio, so Change must have run for the current piece
                // before this completion.
                ActiveProduct();
                open = true;
                StartCoroutine(GameManager.Instance.delayOpenBox(nameHop, indexerManh));
            }
        };
    }

    public void Change(DataZiggProduct d, int index, bool isUpgrade, bool isDuplicate)
    {
        // Each call clones the manhCrops template at its world pose, then reparents it and sets a
        // fixed local scale and position.
        manhOpenBox manh = Instantiate(manhCrops, manhCrops.gameObject.transform.position, manhCrops.gameObject.transform.rotation);
        manh.transform.SetParent(content.transform);
        manh.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        manh.transform.localPosition = new Vector3(0, 150f, 0);
        GameManager.Instance.audioControl.openPiceSource.Play();
        // Activates this panel so a card made while it was hidden is shown.
        gameObject.SetActive(true);
        manh.itemChoseProduct.Init(d);

        if (isDuplicate)
        {
            if (manh.newPiece.activeSelf == true)
            {
                manh.newPiece.SetActive(false);
            }
            if (!manh.duplicatePiece.activeSelf)
            {
                manh.duplicatePiece.SetActive(true);
            }
        }
        else
        {
            if (!manh.newPiece.activeSelf)
            {
                manh.newPiece.SetActive(true);
            }
            if (manh.duplicatePiece.activeSelf)
            {
                manh.duplicatePiece.SetActive(false);
            }
        }

        // Every card draws the product's ground sprite texture; the offset and scale set below
        // crop out this piece's cell.
        manh.material.SetTexture("_MainTex", GameManager.Instance.GetBaseProduct(d.idProduct).defaultGroundSpr.texture);

        if (isUpgrade)
        {
            GameManager.Instance.CountProductUnlock += 1;
        }

        // Tier is d.index, or one less when isUpgrade is true. Tiers 0 and 1 use a 2x2 grid, 2 and
        // 3 a 3x3 grid, 4 and up a 4x4 grid; index picks the cell with column index % n and row
        // index / n.
        switch (isUpgrade == false ? d.index : d.index - 1)
        {
            case 0:
                indexAudio = 0;
                // For example index 3 gives offset (0.5, 0.5), column 1, row 1 of the 2x2 grid.
                manh.material.SetTextureOffset("_MainTex", new Vector2(index % 2 * .5f, index / 2 * .5f));
                manh.material.SetTextureScale("_MainTex", new Vector2(.5f, .5f));
                manh.bg.color = GameManager.Instance.frameColor[0];
                break;
            case 1:
                indexAudio = 1;
                manh.material.SetTextureOffset("_MainTex", new Vector2(index % 2 * .5f, index / 2 * .5f));
                manh.material.SetTextureScale("_MainTex", new Vector2(.5f, .5f));
                manh.bg.color = GameManager.Instance.frameColor[1];
                break;
            case 2:
                indexAudio = 2;
                // For example index 5 gives offset (2/3, 1/3), column 2, row 1.
                manh.material.SetTextureOffset("_MainTex", new Vector2(index % 3 / 3f, index / 3 / 3f));
                manh.material.SetTextureScale("_MainTex", new Vector2(.33333334f, .33333334f));
                manh.bg.color = GameManager.Instance.frameColor[2];
                break;
            case 3:
                indexAudio = 3;
                manh.material.SetTextureOffset("_MainTex", new Vector2(index % 3 / 3f, index / 3 / 3f));
                manh.material.SetTextureScale("_MainTex", new Vector2(.33333334f, .33333334f));
                manh.bg.color = GameManager.Instance.frameColor[3];
                break;
            case 4:
                indexAudio = 4;
                // For example index 6 gives offset (0.5, 0.25), column 2, row 1.
                manh.material.SetTextureOffset("_MainTex", new Vector2(index % 4 / 4f, index / 4 / 4f));
                manh.material.SetTextureScale("_MainTex", new Vector2(.25f, .25f));
                manh.bg.color = GameManager.Instance.frameColor[4];
                break;
            default:
                // Tiers above 4 reuse sound 4 and the 4x4 grid; the frame color alternates, so
                // tier 5 gets frameColor[5] and tier 6 gets frameColor[4].
                indexAudio = 4;
                manh.material.SetTextureOffset("_MainTex", new Vector2(index % 4 / 4f, index / 4 / 4f));
                manh.material.SetTextureScale("_MainTex", new Vector2(.25f, .25f));
                if ((isUpgrade == false ? d.index : d.index - 1) % 2 == 1)
                {
                    manh.bg.color = GameManager.Instance.frameColor[5];
                }
                else manh.bg.color = GameManager.Instance.frameColor[4];
                break;
        }
    }

    public void ActiveProduct()
    {
        GameManager.Instance.audioControl.OpenPiece(indexAudio);
    }

    public void Close()
    {
        GameManager.Instance.audioControl.OpenButtonBack();
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and indexing by i reaches every child.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
        // Closing the panel while the tutorial quest index is 17 hands control to
        // checkTutorial(1).
        if (GameManager.Instance.dataConfig.questTutorial.indexQuest == 17)
        {
            GameManager.Instance.checkTutorial(1);
        }
    }
}
