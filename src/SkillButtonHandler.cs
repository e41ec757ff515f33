/*
 * Runs the skill menu: three pages of skill buttons, opened from the combat buttons, with Next and
 * Previous handlers moving between pages. Each skill handler hides a specific page (page 1 for
 * Mind Crush and Critical Analysis, page 2 for Plan Ahead and Psychic Disruptor, page 3 for Mental
 * Breakdown), shows the combat buttons, then starts the matching PlayerSkills coroutine. Update
 * locks any skill the player cannot afford.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButtonHandler : MonoBehaviour
{
    public BattleSystem battleSystem;
    public PlayerSkills playerSkills;
    public GameObject combatButtons;
    public GameObject skillButtons1;
    public GameObject skillButtons2;
    public GameObject skillButtons3;
    public Button mindCrushButton;
    public Button criticalAnalysisButton;
    public Button planAheadButton;
    public Button psychicDisruptorButton;
    public Button mentalBreakdownButton;

    /// <summary>
    /// Checked every frame, so spending or restoring MP shows at once. A cost equal to current MP
    /// still enables the button: with 25 MP Mind Crush is usable, and with 24 it is not.
    /// </summary>
    void Update()
    {
        if (battleSystem.playerUnit.currentMP < playerSkills.mindCrushCost)
        {
            mindCrushButton.interactable = false;
        }
        else
        {
            mindCrushButton.interactable = true;
        }

        if (battleSystem.playerUnit.currentMP < playerSkills.criticalAnalysisCost)
        {
            criticalAnalysisButton.interactable = false;
        }
        else
        {
            criticalAnalysisButton.interactable = true;
        }

        if (battleSystem.playerUnit.currentMP < playerSkills.planAheadCost)
        {
            planAheadButton.interactable = false;
        }
        else
        {
            planAheadButton.interactable = true;
        }

        if (battleSystem.playerUnit.currentMP < playerSkills.psychicDisruptorCost)
        {
            psychicDisruptorButton.interactable = false;
        }
        else
        {
            psychicDisruptorButton.interactable = true;
        }

        if (battleSystem.playerUnit.currentMP < playerSkills.mentalBreakdownCost)
        {
            mentalBreakdownButton.interactable = false;
        }
        else
        {
            mentalBreakdownButton.interactable = true;
        }
    }

    /// <summary>
    /// Opens page 1. OnCancelButton only hides page 1, so it returns to combat from that page.
    /// </summary>
    public void OnSkillButton()
    {
        combatButtons.SetActive(false);
        skillButtons1.SetActive(true);
    }

    public void OnCancelButton()
    {
        combatButtons.SetActive(true);
        skillButtons1.SetActive(false);
    }

    public void OnFirstNextButton()
    {
        skillButtons1.SetActive(false);
        skillButtons2.SetActive(true);
    }

    public void OnSecondNextButton()
    {
        skillButtons2.SetActive(false);
        skillButtons3.SetActive(true);
    }

    public void OnFirstPreviousButton()
    {
        skillButtons2.SetActive(false);
        skillButtons1.SetActive(true);
    }

    public void OnSecondPreviousButton()
    {
        skillButtons3.SetActive(false);
        skillButtons2.SetActive(true);
    }

    public void OnMindCrushButton()
    {
        skillButtons1.SetActive(false);
        combatButtons.SetActive(true);
        // The skill coroutine is started on this component, so BattleSystem stopping its own
        // coroutines does not stop it.
        StartCoroutine(playerSkills.MindCrush());
    }

    public void OnCriticalAnalysisButton()
    {
        skillButtons1.SetActive(false);
        combatButtons.SetActive(true);
        StartCoroutine(playerSkills.CriticalAnalysis());
    }

    public void OnPlanAheadButton()
    {
        // Ignored while a plan is already counting down, so the countdown cannot be restarted, and
        // the menu stays open in that case.
        if (!battleSystem.isPlanning)
        {
            skillButtons2.SetActive(false);
            combatButtons.SetActive(true);
            StartCoroutine(playerSkills.PlanAhead());
        }
    }

    public void OnPsychicDisruptorButton()
    {
        skillButtons2.SetActive(false);
        combatButtons.SetActive(true);
        StartCoroutine(playerSkills.PsychicDisruptor());
    }

    public void OnMentalBreakdownButton()
    {
        skillButtons3.SetActive(false);
        combatButtons.SetActive(true);
        StartCoroutine(playerSkills.MentalBreakdown());
    }
}
