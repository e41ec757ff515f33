/*
 * Mirrors a Unit's name, HP and MP onto UI sliders and text labels. SetHUD sets the slider ranges
 * when a battle starts, and the Set methods then push single values as they change. Only a HUD
 * flagged isPlayer touches the MP slider in SetHUD, and SetHPEnemy updates just the slider, with
 * no numeric label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleHUD : MonoBehaviour
{
    public Text nameText;
    public Slider hpSlider;
    public Slider mpSlider;

    public bool isPlayer;

    public Text currentHPLiteral;
    public Text currentMPLiteral;
    public Text maxHPLiteral;
    public Text maxMPLiteral;
    public Text amountOfHPPotsLiteral;
    public Text amountOfMPPotsLiteral;

    /// <summary>
    /// maxValue is assigned before value because the slider clamps value to its current range, so
    /// the HP would otherwise be cut to an older maximum.
    /// </summary>
    public void SetHUD(Unit unit)
    {
        nameText.text = unit.unitName;
        hpSlider.maxValue = unit.maxHP;
        hpSlider.value = unit.currentHP;

        if (isPlayer)
        {
            mpSlider.maxValue = unit.maxMP;
            mpSlider.value = unit.currentMP;
        }
    }

    public void SetHP(int hp)
    {
        currentHPLiteral.text = hp.ToString();
        hpSlider.value = hp;
    }

    public void SetHPEnemy(int hp)
    {
        hpSlider.value = hp;
    }

    public void SetMP(int mp)
    {
        currentMPLiteral.text = mp.ToString();
        mpSlider.value = mp;
    }

    public void SetAmountOfHPPots(int amount)
    {
        amountOfHPPotsLiteral.text = amount.ToString();
    }

    public void SetAmountOfMPPots(int amount)
    {
        amountOfMPPotsLiteral.text = amount.ToString();
    }
}
