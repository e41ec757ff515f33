/*
 * Serializable portrait sprites and opening-side flags for big dialogue.
 */
using UnityEngine;

[System.Serializable]
public class DialogueImages
{
    [SerializeField] public Sprite leftCharacter;
    [SerializeField] public Sprite rightCharacter;
    /// <summary>
    /// Checked before rightStart, so left wins if both are set.
    /// </summary>
    [SerializeField] public bool leftStart;
    [SerializeField] public bool rightStart;
}
