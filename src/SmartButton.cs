/*
 * Tints a set of images toward press colours while the pointer is over the button and the primary
 * mouse button is held, and back otherwise. Alpha is the blend weight, 1 for up and 0 for down,
 * and colours are rewritten only while it moves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.EventSystems;

public class SmartButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image[] TargetImage;

    public UnityEvent Event;

    Color[] ColorUp;
    public Color[] ColorDown;

    bool IsDown = false;
    float Alpha = 0.999f;

    public bool IsHeld = false;

    public void Awake()
    {
        // Each image's starting colour becomes its up colour, and ColorDown needs at least as many
        // entries as TargetImage.
        ColorUp = new Color[TargetImage.Length];
        for (int i = 0; i < TargetImage.Length; i++)
        {
            ColorUp[i] = TargetImage[i].color;

        }

        Update();
    }

    public void Update()
    {
        IsHeld = IsDown && Input.GetMouseButton(0);

        if (IsHeld)
        {
            float speed = -7;
            if (Alpha > 0)
            {
                // A press fades in about 0.14 s at 7 per second.
                Alpha = Mathf.Max(0, Alpha + Time.deltaTime * speed);
                for (int i = 0; i < TargetImage.Length; i++)
                    TargetImage[i].color = Color.Lerp(ColorDown[i], ColorUp[i], Alpha);
            }
        }
        else
        {
            float speed = 10;
            if (Alpha < 1)
            {
                // A release fades back in 0.1 s at 10 per second.
                Alpha = Mathf.Min(1, Alpha + Time.deltaTime * speed);
                for (int i = 0; i < TargetImage.Length; i++)
                    TargetImage[i].color = Color.Lerp(ColorDown[i], ColorUp[i], Alpha);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        IsDown = true;

        Update();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsDown = false;
        Update();
    }

}
