/*
 * Copies the target's world position onto this object every frame, so it follows the target.
 */
using UnityEngine;

public class AttachGameObject : MonoBehaviour
{

    [SerializeField]
    private Transform target;

    void Update()
    {
        transform.position = target.position;
    }

}
