using UnityEngine;

/// <summary>
/// Tells SceneManagement.Move which door this is.
/// </summary>
public class DoorScript : MonoBehaviour
{
    public DoorObject doorBools;
}
