/*
 * Keeps one EventSystemDND alive across scene loads; any later copy destroys its GameObject during
 * Awake.
 */
using UnityEngine;

public class EventSystemDND : MonoBehaviour
{
    public static EventSystemDND instance;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
