/*
 * Places a UI element a fixed distance in from the edge that the offset's sign picks, in a space
 * 300 units high whose width follows the screen's aspect ratio. Forced applies it again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPosOffset : MonoBehaviour
{

    public int xOffset;
    public int yOffset;

    public int LeftLimit = int.MinValue;
    public int RightLimit = int.MaxValue;

    void Awake()
    {
        float virtualHeight = 300;
        // E.g. 1920x1080 gives a width of 533.3; an xOffset of -20 puts x at 513.3, and 20 puts it
        // at -513.3, which LeftLimit can then raise.
        float virtualWidth = virtualHeight * Screen.width / Screen.height;

        RectTransform myRectTransform = GetComponent<RectTransform>();

        Vector2 newPos = myRectTransform.anchoredPosition;
        if (xOffset < 0) newPos.x = virtualWidth + xOffset;
        if (xOffset > 0) newPos.x = -virtualWidth + xOffset;

        if (yOffset < 0) newPos.y = virtualHeight + yOffset;
        if (yOffset > 0) newPos.y = -virtualHeight + yOffset;

        if (xOffset > 0) newPos.x = Mathf.Max(newPos.x, LeftLimit);
        else newPos.x = Mathf.Min(newPos.x, RightLimit);

        myRectTransform.anchoredPosition = newPos;
    }

    public void Forced()
    {
        Awake();
    }
}
