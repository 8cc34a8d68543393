using UnityEngine;

/// <summary>The farm's scenery and its shop buttons, shown by level (GameManager.checkLevel).</summary>
public class BGingame : MonoBehaviour
{
    public GameObject bg_hangrao, bg_maybom, bg_ban, bg_tivi, bg_sofa, bg_thungrac, bg_chuongcho, bg_den, bg_dieuhoa, bg_MayXeng;
    public GameObject btn_MayBom, btn_tivi, btn_ghe, btn_ban, btn_car, btn_chuongcho, btn_hangrao, btn_tuong, btn_den, btn_dieuhoa, btn_mayxeng;
}
