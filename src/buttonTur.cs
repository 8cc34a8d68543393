using System;
using UnityEngine;

/// <summary>
/// Tutorial pointer: Init moves it onto a target and waits; Click (the player's tap on the
/// highlighted target) hides it and runs the step's callback, which may point it somewhere else.
/// </summary>
public class buttonTur : MonoBehaviour
{
    Action onClick;

    public void Init(Transform target, Action callback)
    {
        onClick = callback;
        gameObject.SetActive(true);
        transform.position = target.position;
    }

    public void Click()
    {
        Action a = onClick;
        onClick = null;
        gameObject.SetActive(false);
        if (a != null) a();
    }
}
