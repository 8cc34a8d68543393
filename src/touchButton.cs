using UnityEngine;

/// <summary>A button that reports presses and holds; PressedDown and Released last one frame.</summary>
public class touchButton : MonoBehaviour
{
    public enum ButtonState { None, PressedDown, Held, Released }

    public ButtonState CurrentState { get; private set; }

    public void OnPointerDown()
    {
        CurrentState = ButtonState.PressedDown;
    }

    public void OnPointerUp()
    {
        if (CurrentState != ButtonState.None) CurrentState = ButtonState.Released;
    }

    // After every Update has seen the frame's state.
    void LateUpdate()
    {
        if (CurrentState == ButtonState.PressedDown) CurrentState = ButtonState.Held;
        else if (CurrentState == ButtonState.Released) CurrentState = ButtonState.None;
    }
}
