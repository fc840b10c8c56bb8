/*
 * On Awake, moves its children out of its hierarchy, then destroys itself.
 */
using UnityEngine;

public class DetachDestroy : MonoBehaviour
{
    private void Awake()
    {
        transform.DetachChildren();
        Destroy(gameObject);
    }
}
