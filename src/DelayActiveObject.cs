/*
 * Adds up frame time and, once it passes delay, activates the target and disables itself so this
 * happens only once.
 */
using UnityEngine;

public class DelayActiveObject : MonoBehaviour
{
    public float delay;
    public GameObject target;
    private float timer = 0;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > delay)
        {
            target.SetActive(true);
            enabled = false;
        }
    }
}
