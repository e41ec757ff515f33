/*
 * Copies the Description of its assigned SkillDescriptionObject into a TextMeshPro label whenever
 * setSkillDescriptionText is called.
 */
using TMPro;
using UnityEngine;

public class SkillDescriptions : MonoBehaviour
{
    public TMP_Text skillDescription;

    public SkillDescriptionObject descriptionText;

    public void setSkillDescriptionText()
    {
        skillDescription.text = descriptionText.Description;
    }
}
