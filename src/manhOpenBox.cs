using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A box piece shown by UIRewardOpenBox: the product card, its cut of the product picture (a
/// material of its own per piece) on a tier-coloured background, and a new/duplicate badge.
/// </summary>
public class manhOpenBox : MonoBehaviour
{
    public ItemChoseProduct itemChoseProduct;
    public GameObject newPiece, duplicatePiece;
    public Image bg;
    public Image imgPiece;
    Material mat;

    public Material material
    {
        get
        {
            if (mat == null)
            {
                mat = new Material(imgPiece.material);
                imgPiece.material = mat;
            }
            return mat;
        }
    }
}
