/*
 * UI joystick: pointer down and drag move the knob toward the finger, clamped to a radius, and
 * publish a unit direction, its angle and a held flag; pointer up recenters the knob.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasJoystick : MonoBehaviour
{

    public RectTransform buttonBack;

    public RectTransform buttonKnob;

    public Vector2 JoystickDirection;

    public float JoystickAngle;

    public bool JoystickHeld = false;

    public void Reset()
    {
        JoystickHeld = false;
    }

    public void Awake()
    {
        Reset();
    }

    void UpdateJoystickRenderer(PointerEventData data)
    {
        // calculate the joystick data
        Vector2 pos = data.position;
        Vector2 fromOrigin = pos - (Vector2)buttonBack.position;
        // Knob travel radius is 48% of the size gap, scaled by screen height over 600; e.g. widths
        // 200 and 80 at a height of 1200 give 120*0.48*2 = 115.2.
        float deltaMaxAlign = (buttonBack.sizeDelta.x - buttonKnob.sizeDelta.x) * 0.48f * (Screen.height / 600.0f);


        // A pointer exactly at the centre leaves the direction and the angle at their last values.
        if (fromOrigin.sqrMagnitude > 0.0f)
        {
            if (fromOrigin.magnitude > deltaMaxAlign)
                pos = fromOrigin.normalized * deltaMaxAlign + (Vector2)buttonBack.position;
            buttonKnob.position = pos;

            JoystickDirection = fromOrigin.normalized;
            JoystickAngle = Mathf.Atan2(JoystickDirection.y, JoystickDirection.x);
        }

        JoystickHeld = true;
    }

    public void PointerDown(BaseEventData data)
    {
        UpdateJoystickRenderer((PointerEventData)data);
    }

    public void Drag(BaseEventData data)
    {
        UpdateJoystickRenderer((PointerEventData)data);
    }

    public void PointerUp(BaseEventData data)
    {
        JoystickHeld = false;
        buttonKnob.position = buttonBack.position;
    }

}
