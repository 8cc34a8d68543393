using UnityEngine;

using UnityEngine.UI;



public class textSPL : MonoBehaviour

{



    public Text txt;



    public Image bar;



    // Update is called once per frame
    void Update()

    {

        // fillAmount 0..1 is shown as a percent of at least two digits: 0.05 gives "05 %", 1 gives
        // "100 %".
        txt.text =( bar.fillAmount *100f).ToString("00") + " %";



    }

}
