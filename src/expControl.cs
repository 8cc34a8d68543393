using UnityEngine;
using UnityEngine.UI;

/// <summary>The experience bar: level number and how full the bar is (0..1).</summary>
public class expControl : MonoBehaviour
{
    public Text txtLevel;
    public Image imgFill;

    public void Change(int level, float value)
    {
        txtLevel.text = level.ToString();
        Change(value);
    }

    public void Change(float value)
    {
        imgFill.fillAmount = value;
    }
}
