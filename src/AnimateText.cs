using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Types itemInfo into itemInfoText letter by letter; isAnimating is true while it types.
/// </summary>
public class AnimateText : MonoBehaviour
{
    public TextMeshProUGUI itemInfoText;
    public string itemInfo;
    public bool isAnimating;
    public float timeBetweenLetters = 0.03f;

    private IEnumerator typing;

    public void ActivateText()
    {
        //A typing still running would go on writing the last line.
        if (typing != null)
        {
            StopCoroutine(typing);
        }
        typing = AnimateTextFunction();
        StartCoroutine(typing);
    }

    public IEnumerator AnimateTextFunction()
    {
        isAnimating = true;
        itemInfoText.text = "";

        foreach (char letter in itemInfo)
        {
            //A skip sets isAnimating false and writes the whole line itself.
            if (!isAnimating)
            {
                yield break;
            }
            itemInfoText.text += letter;
            yield return new WaitForSeconds(timeBetweenLetters);
        }

        isAnimating = false;
    }
}
