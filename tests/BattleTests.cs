/*
 * Checks whole battles through the GameTest helpers: NewGame and EnterBattle set up a fight, Do
 * runs scripted steps such as pressing a named button, hovering or waiting some seconds and
 * returns text that the assertions search, and PlayerUnit, Battle, Saved and Inventory expose the
 * state to check. The last test builds a Unit on its own to check its damage, guard and healing
 * arithmetic without a battle.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    [Fact]
    public void ABattleSetsUpTradesBlowsAndEndsInAWinOrARestart()
    {
        NewGame();
        EnterBattle();
        string setup = Do("wait 0.1");
        foreach (string shown in new[] { "Name: Student", "Name: Pop Quiz", "Current HP: 60", "HP: 20/20", "Choose an action:" })
            Assert.Contains(shown, setup);
        // The player's damage of 10 takes the Pop Quiz from 20 to 10 HP.
        Assert.Contains("HP: 10/20", Do("button Attack"));
        Do("wait 3");
        // The enemy's turn hits back for 3: 60 → 57.
        Assert.Equal(57, PlayerUnit.currentHP);

        Do("button Skills", "button Critical Analysis", "wait 4");
        // Critical Analysis raises damage to 15, more than the 10 HP left, so this attack wins.
        Assert.Contains("You won the battle!", Do("button Attack"));
        Assert.Contains("== SampleScene ==\nPlayer at (0, 0)", Do("wait 4.1"));
        // Back in the world the damage boost is gone and MP reads 40.
        Assert.Equal((10f, 40), (PlayerUnit.damage, PlayerUnit.currentMP));
        Assert.True(Saved().isStartOfBattle);

        EnterBattle();
        int hpAtStart = PlayerUnit.currentHP;
        // With 2 HP left the enemy's hit of 3 ends the battle in a defeat.
        PlayerUnit.currentHP = 2;
        Assert.Contains("You were defeated.", Do("button Attack", "wait 3"));
        string restart = Do("wait 4.1");
        Assert.Contains("Pop Quiz approaches...", restart);
        Assert.Contains("HP: 10/20", restart);
        // A defeat restarts the fight from its beginning and restores the HP the player entered it
        // with.
        Assert.Equal(hpAtStart, PlayerUnit.currentHP);
    }

    [Fact]
    public void PotionsFillUpCountDownAndLockAtZero()
    {
        NewGame();
        EnterBattle();
        PlayerUnit.currentHP = 20;
        PlayerUnit.currentMP = 5;
        Assert.Contains("[HP Potion]\n", Do("button Inventory"));
        Assert.Contains("[Attack]", Do("button Cancel"));
        Do("button Inventory", "button HP Potion");
        // One HP potion fills 20 HP up to 60, and below one MP potion fills 5 MP up to 40.
        Assert.Equal(60, PlayerUnit.currentHP);
        Do("wait 3", "button Inventory", "button MP Potion");
        Assert.Equal(40, PlayerUnit.currentMP);
        // After one use each, both counts are zero in the Unit and in the Inventory, so both
        // potion buttons lock.
        Assert.Equal((0, 0), (PlayerUnit.amountOfHPPots, PlayerUnit.amountOfMPPots));
        Assert.Equal((0, 0), (Inventory.instance.numOfHealthPotions, Inventory.instance.numOfManaPotions));
        string empty = Do("wait 3", "button Inventory");
        Assert.Contains("[HP Potion] (locked)", empty);
        Assert.Contains("[MP Potion] (locked)", empty);
    }

    [Fact]
    public void EachSkillCostsItsMPAndHasItsEffect()
    {
        NewGame();
        EnterBattle();
        Unit enemy = Battle.enemyUnit;
        enemy.currentHP = 500;
        Assert.Contains("[Critical Analysis]", Do("button Skills"));
        Assert.Contains("[Plan Ahead]", Do("button Next"));
        Assert.Contains("[Mental Breakdown]", Do("button Next"));
        Assert.Contains("[Attack]", Do("button Previous", "button Previous", "button Cancel"));

        Next(100, 0);
        Do("button Skills", "button Mind Crush");
        // Mind Crush costs 25 MP (40 → 15) and hits for 15 (500 → 485).
        Assert.Equal((15, 485), (PlayerUnit.currentMP, enemy.currentHP));
        Assert.Contains("Pop Quiz is stunned!", Do("wait 2.1"));
        // 15 MP is under its cost of 25, so the skill locks.
        Assert.Contains("[Mind Crush] (locked)", Do("wait 1", "button Skills"));

        PlayerUnit.currentMP = 40;
        Do("button Critical Analysis", "wait 4");
        Assert.Equal(15f, PlayerUnit.damage);
        Do("button Skills", "button Next", "button Plan Ahead", "wait 4");
        Do("button Skills", "button Next", "button Plan Ahead");
        Assert.Equal(23, PlayerUnit.currentMP);
        Do("button Psychic Disruptor", "wait 4");
        // Psychic Disruptor takes 8 MP (23 → 15) and deals 18 (485 → 467), and the damage boost
        // has run out, back at 10.
        Assert.Equal((15, 467, 10f), (PlayerUnit.currentMP, enemy.currentHP, PlayerUnit.damage));

        Do("button Skills", "button Next", "button Next", "button Mental Breakdown", "wait 4");
        // Mental Breakdown costs 5 MP (15 → 10) and cuts the enemy's damage from 3 to 2.
        Assert.Equal((10, 2f), (PlayerUnit.currentMP, enemy.damage));
        Do("button Attack");
        Assert.Equal(457, enemy.currentHP);
        Assert.Contains("You deal massive damage!", Do("wait 3.1"));
        // A further 30 comes off (457 → 427) on top of the attack's 10.
        Assert.Equal(427, enemy.currentHP);
        Do("wait 2", "button Attack", "wait 3");
        // By now the enemy's damage is back at 3.
        Assert.Equal(3f, enemy.damage);
    }

    [Fact]
    public void TheProfessorStunsLocksSkillsDamagesOverTimeAndCanKill()
    {
        NewGame();
        FightProfessor();
        Battle.enemyUnit.currentHP = 500;
        Next(4, 1);
        string stunned = Do("button Attack", "wait 3.1");
        // The Professor's stun locks Attack for the player's next turn.
        Assert.Contains("Student is stunned!", stunned);
        Assert.Contains("[Attack] (locked)", stunned);

        Next(4, 2);
        string locked = Do("wait 5");
        Assert.Contains("[Skills] (locked)", locked);
        Assert.Contains("[Attack]\n", locked);

        int hp = PlayerUnit.currentHP;
        Next(4, 3);
        Do("button Attack", "wait 1.1");
        // The damage over time takes 3 a tick: 3 below the start after the first, 6 after the
        // second.
        Assert.Equal(hp - 3, PlayerUnit.currentHP);
        Assert.Contains("[Skills]\n", Do("wait 2"));
        Assert.Equal(hp - 6, PlayerUnit.currentHP);
        Next(4, 2);
        Do("button Attack", "wait 3.1");
        Assert.False(Battle.playerIsTakingDOT);
        // Once it has ended, HP stays at 6 below the start.
        Assert.Equal(hp - 6, PlayerUnit.currentHP);

        PlayerUnit.currentHP = 1;
        Next(4, 0);
        // At 1 HP the Professor's attack is fatal.
        Assert.Contains("You were defeated.", Do("button Attack", "wait 3.1"));
    }

    [Fact]
    public void TheNoShowWeakensThePlayerAndMeatheadBuffsAndGuards()
    {
        NewGame();
        LeaveClassroom();
        Teleport(0, 1.6f);
        Talk();
        Do("wait 2.1");
        Battle.enemyUnit.currentHP = 500;
        Next(4, 1);
        Do("button Attack", "wait 3.1");
        // The No Show lowers the player's damage from 10 to 8, and a turn later it is 10 again.
        Assert.Equal(8f, PlayerUnit.damage);
        Do("button Attack", "wait 3.1");
        Assert.Equal(10f, PlayerUnit.damage);
        WinBattle();
        Assert.True(Saved().noShowHasBeenDefeated);

        Teleport(24, 0);
        Talk();
        Do("wait 2.1");
        Unit meathead = Battle.enemyUnit;
        meathead.currentHP = 500;
        Next(4, 2);
        Do("button Attack", "wait 3.1", "button Attack");
        // The two attacks of 10 remove 15 in all, one of them halved by the guard.
        Assert.Equal(485, meathead.currentHP);
        Next(4, 1);
        Do("wait 3.1");
        Assert.Equal(7f, meathead.damage);
        Do("button Attack", "wait 3.1", "button Attack", "wait 3.1");
        // Meathead's buff raises its damage from 5 to 7, and two turns later it is 5 again.
        Assert.Equal(5f, meathead.damage);
        WinBattle();
        Assert.True(DataPersistenceManager.instance.getMeatheadAsDefeated());
    }

    [Fact]
    public void HoveringASkillShowsItsDescriptionInPlaceOfTheHUD()
    {
        NewGame();
        EnterBattle();
        string hovered = Do("button Skills", "hover Mind Crush");
        Assert.Contains("Description: Mind Crush (25 MP)", hovered);
        Assert.DoesNotContain("Current HP", hovered);
        string left = Do("unhover Mind Crush");
        Assert.Contains("Current HP: 60", left);
        Assert.DoesNotContain("Description:", left);
    }

    [Fact]
    public void DamageNumbersShowOverTheSideThatWasHit()
    {
        NewGame();
        EnterBattle();
        Do("button Attack");
        // Attack puts -10 over the enemy; two seconds later the enemy's -3 shows over the player,
        // and two more seconds clear it.
        Assert.Equal("Enemy Station -10", Numbers());
        Do("wait 2");
        Assert.Equal("Player Station -3", Numbers());
        Do("wait 2");
        Assert.Equal("", Numbers());
    }

    /// <summary>
    /// Lists each active Damage Number text with the name of the station it hangs under, joined by
    /// " | ", so an empty string means none are showing.
    /// </summary>
    static string Numbers() => string.Join(" | ", Object.FindObjectsOfType<TMP_Text>(false)
        .Where(t => t.gameObject.name == "Damage Number").Select(t => t.transform.parent.gameObject.name + " " + t.text));

    [Fact]
    public void UnitsHalveDamageWhileGuardingCapHealingAndDieAtZero()
    {
        Unit unit = new GameObject("Fighter").AddComponent<Unit>();
        unit.maxHP = unit.currentHP = 20;
        unit.maxMP = 10;
        unit.takeLessDamage = true;
        unit.turnsToTakeLessDamage = 1;
        // Guarding with a turn left halves 8 to 4: 20 → 16.
        Assert.False(unit.TakeDamage(8));
        Assert.Equal(16, unit.currentHP);
        unit.turnsToTakeLessDamage = 0;
        // With no turns left the guard ends and the full 8 lands: 16 → 8.
        Assert.False(unit.TakeDamage(8));
        Assert.Equal(8, unit.currentHP);
        Assert.False(unit.takeLessDamage);

        unit.Heal(100);
        unit.RestoreMP(100);
        // Healing and MP restoring stop at the maxima of 20 and 10.
        Assert.Equal((20, 10), (unit.currentHP, unit.currentMP));
        // 20 damage from 20 HP leaves 0, which counts as dead.
        Assert.True(unit.TakeDamage(20));
    }
}
