/*
 * Editor-created dialogue asset: portrait settings plus lines shown in array order, one per click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dialogue/DialogueObject")]
public class DialogueObject : ScriptableObject
{
    public DialogueImages dialogueImages;
    public DialogueLine[] dialogueLines;
}
