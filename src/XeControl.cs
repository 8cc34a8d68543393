/*
 * Switches a set of decoration animators and one separate animator between idle and run;
 * nameCar[i] pairs with anim[i], and only entries whose decoration data has unlockDecoration equal
 * to 2 are played.
 */
using UnityEngine;

public class XeControl : MonoBehaviour
{
    public Animator[] anim;
    public Animator animCua;
    public string[] nameCar;

    public void EndMove()
    {
        GameManager.Instance.Reset();
    }

    public void PlayIdle()
    {
        for (int i = 0; i < nameCar.Length; i++)
        {
            if (GameManager.Instance.GetDataDecoration(nameCar[i]).unlockDecoration == 2)
            {
                anim[i].Play("Idle");
            }
        }

        // animCua is driven through its type parameter, 1 with idle and 2 with run.
        animCua.SetInteger("type", 1);
    }

    public void PlayRun()
    {
        for (int i = 0; i < nameCar.Length; i++)
        {
            if (GameManager.Instance.GetDataDecoration(nameCar[i]).unlockDecoration == 2)
            {
                anim[i].Play("Run");
            }
        }

        animCua.SetInteger("type", 2);
    }
}
