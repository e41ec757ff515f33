/*
 * Keeps the first DoorDND alive across scene loads; any later copy logs a message and destroys its
 * own GameObject.
 */
using UnityEngine;

public class DoorDND : MonoBehaviour
{
    public static DoorDND instance;

    private void Awake()
    {
        if (instance != null)
        {
            Debug.Log("Another instance of the player was discover, destroying newest one");
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
