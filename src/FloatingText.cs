/*
 * Component whose only method removes its own GameObject from the scene.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{

    public void DestoryThis()
    {
        Destroy(gameObject);
    }

}
