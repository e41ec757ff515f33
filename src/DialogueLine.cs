using UnityEngine;

/// <summary>
/// One spoken line; name and dialogue are shown joined as "name: dialogue".
/// </summary>
[System.Serializable]
public class DialogueLine
{
    [TextArea] public string name;
    [TextArea] public string dialogue;

    [Header("Sprite fields")]
    [SerializeField] public bool left; //use to determine emitting animation, Unity won't switch animations unless it detects a change
    [SerializeField] public bool right; //^

    /// <summary>
    /// Shown on the side chosen by left or right; ignored when neither is set.
    /// </summary>
    [SerializeField] public Sprite characterImage;
}
