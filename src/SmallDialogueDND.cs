/*
 * Keeps the first SmallDialogueDND alive across scene loads; any later copy destroys its
 * GameObject.
 */
using UnityEngine;

public class SmallDialogueDND : MonoBehaviour
{
    public static SmallDialogueDND instance;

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
