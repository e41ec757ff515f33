using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Runs one dialogue at a time through coroutines; the small and big paths share the box, text and
/// text animator.
/// </summary>
public class DialogueDisplayer : MonoBehaviour
{
    /// <summary>
    /// Static, so every displayer shares it; it is true from a Display call until the last line is
    /// clicked past.
    /// </summary>
    public static bool isDisplaying;
    [SerializeField] GameObject dialogueBox;
    [SerializeField] TMPro.TMP_Text dialogueText;
    public DialogueObject currentDialogue;
    public GameObject leftCharacterObject;
    public GameObject rightCharacterObject;


    public bool isSmall;
    public AnimateText textAnimator;
    bool isLeft = false;
    bool isRight = false;

    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start; only the Display methods show it again.
        dialogueBox.SetActive(false);
    }

    IEnumerator MoveThroughSmallDialogue(DialogueObject dialogueObject)
    {
        // An empty dialogueLines array skips the loop, so the box closes and isDisplaying clears
        // at once.
        for (int i = 0; i < dialogueObject.dialogueLines.Length; i++)
        {
            textAnimator.itemInfoText = (TMPro.TextMeshProUGUI)dialogueText;
            textAnimator.itemInfo = dialogueObject.dialogueLines[i].name + ": " + dialogueObject.dialogueLines[i].dialogue;
            textAnimator.ActivateText();

            while (textAnimator.isAnimating)
            {

                //user can skip animating dialogue by clicking
                if (Input.GetMouseButtonDown(0) && !PauseFunctions.isPaused)
                {

                    // A fresh enumerator is passed here rather than the running one, so the typing
                    // may go on until isAnimating is seen false.
                    StopCoroutine(textAnimator.AnimateTextFunction());
                    textAnimator.isAnimating = false;
                    // Writing the full line right after the skip makes the whole text show on the
                    // same frame as the click.
                    dialogueText.text = dialogueObject.dialogueLines[i].name + ": " + dialogueObject.dialogueLines[i].dialogue;
                }
                yield return null;
            }
            yield return new WaitUntil(() => !textAnimator.isAnimating); // wait until text is fully displayed
            // GetMouseButtonDown is true for one frame only; the yield after a skip moves past
            // that frame, so one click never both skips and advances.
            yield return new WaitUntil(() => Input.GetMouseButtonDown(0) && !PauseFunctions.isPaused); //wait until the player proceeds to next line

            // Waits one more frame so the advancing click is not read again by the next line's
            // skip check.
            yield return null;
        }
        dialogueBox.SetActive(false);
        isDisplaying = false;
    }

    /// <summary>
    /// Line sprites are written back into the shared DialogueObject asset, so a later run starts
    /// with the last portraits shown.
    /// </summary>
    public IEnumerator MoveThroughBigDialogue(DialogueObject dialogueObject)
    {
        //always load the sprite
        leftCharacterObject.GetComponent<Image>().sprite = dialogueObject.dialogueImages.leftCharacter;
        rightCharacterObject.GetComponent<Image>().sprite = dialogueObject.dialogueImages.rightCharacter;

        for (int i = 0; i < dialogueObject.dialogueLines.Length; i++)
        {

            // When both flags are set, left wins; with neither, the portraits and Animator sides
            // stay as they were.
            var leftSide = dialogueObject.dialogueLines[i].left;
            var rightSide = dialogueObject.dialogueLines[i].right;

            //update sprites if there is a new line of dialogue with a specified sebsprite. 
            if (leftSide)
            {
                isLeft = true;
                isRight = false;

                // Animator bools drive the switch between sides; Unity changes state only when a
                // value changes, so both are always set.
                GetComponent<Animator>().SetBool("isLeft", true);
                GetComponent<Animator>().SetBool("isRight", false);


                dialogueObject.dialogueImages.leftCharacter = dialogueObject.dialogueLines[i].characterImage;
                leftCharacterObject.GetComponent<Image>().sprite = dialogueObject.dialogueImages.leftCharacter;
            }
            else if (rightSide)
            {
                isLeft = false;
                isRight = true;
                GetComponent<Animator>().SetBool("isLeft", false);
                GetComponent<Animator>().SetBool("isRight", true);

                dialogueObject.dialogueImages.rightCharacter = dialogueObject.dialogueLines[i].characterImage;
                rightCharacterObject.GetComponent<Image>().sprite = dialogueObject.dialogueImages.rightCharacter;
            }




            //start animation and text.
            textAnimator.itemInfoText = (TMPro.TextMeshProUGUI)dialogueText;
            textAnimator.itemInfo = dialogueObject.dialogueLines[i].name + ": " + dialogueObject.dialogueLines[i].dialogue;
            textAnimator.ActivateText();

            //don't proceed until animation and text are finished.
            while (textAnimator.isAnimating)
            {
                
                //user can skip animating dialogue by clicking
                if (Input.GetMouseButtonDown(0) && !PauseFunctions.isPaused)
                {
                    
                    StopCoroutine(textAnimator.AnimateTextFunction());
                    textAnimator.isAnimating = false;
                    dialogueText.text = dialogueObject.dialogueLines[i].name + ": " + dialogueObject.dialogueLines[i].dialogue;
                }
                yield return null;
            }
            yield return new WaitUntil(() => !textAnimator.isAnimating); // wait until text is fully displayed
            yield return new WaitUntil(() => Input.GetMouseButtonDown(0) && !PauseFunctions.isPaused); //wait until the player proceeds to next line
           
            yield return null;

        }
        dialogueBox.SetActive(false);
        // Other scripts read this static flag to block movement until the last line is passed.
        isDisplaying = false; //use this to stop player from moving while dialogue is displayed

    }

    public void DisplaySmallDialogue(DialogueObject dialogueObject)
    {
        isDisplaying = true;
        dialogueBox.SetActive(true);
        StartCoroutine(MoveThroughSmallDialogue(dialogueObject));
    }

    public void DisplayBigDialogue(DialogueObject dialogueObject)
    {
        // Set before the coroutine starts, so a same-frame check already sees the dialogue
        // running.
        isDisplaying = true;

        //the dialogue will always play an animation on the specified side
        if (dialogueObject.dialogueImages.leftStart)
        {
            GetComponent<Animator>().SetBool("ifLeftStart", true);
            GetComponent<Animator>().SetBool("ifRightStart", false);

        }
        else if (dialogueObject.dialogueImages.rightStart)
        {
            GetComponent<Animator>().SetBool("ifLeftStart", false);
            GetComponent<Animator>().SetBool("ifRightStart", true);
        }

        dialogueBox.SetActive(true);
        StartCoroutine(MoveThroughBigDialogue(dialogueObject));
    }

    //this is so the animation doesn't play ahead early. This runs at the START of the animation.
    //Basically, real animation begins with Left side start animation stuff
    public void checkLeftSideStart()
    {
        Debug.Log("Checking left side start");
        if (isLeft)
        {
            GetComponent<Animator>().StopPlayback();
        }
        else if (!isLeft)
        {
            GetComponent<Animator>().StartPlayback();
        }
    }

    //this runs at the END of the animation. 
    public void checkLeftSide()
    {
        if (isLeft)
        {
            GetComponent<Animator>().StartPlayback();
        }
        else if (!isLeft)
        {
            GetComponent<Animator>().StopPlayback();
        }
    }
}
