/*
 * Asset type holding one editable skill description string, which can be created from the editor's
 * asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SkillDescription/SkillDescriptionObject")]
public class SkillDescriptionObject : ScriptableObject
{
    [Header("Description of the skill")]
    [TextArea]
    public string Description;
}
