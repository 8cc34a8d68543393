/*
 * Raises the animator's integer "Type" by one after a wait of indexTime seconds; EndAnim sets it
 * back to 0.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class thungRacControl : MonoBehaviour

{
    public Animator anim;

    void chuyenAnimThungRac(int indexTime)
    {
        StartCoroutine(nextAnim(indexTime));
    }


    private void EndAnim()
    {
        anim.SetInteger("Type", 0);

    }

    IEnumerator nextAnim(int indexTime)
    {
        yield return new WaitForSeconds(indexTime);
        anim.SetInteger("Type", anim.GetInteger("Type") + 1);
    }
}
