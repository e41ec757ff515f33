/*
 * the upcoming script interfaces are being used for enemy characters since
 * enemies will not inherit the things that the pc or npc classes will inherit. 
 */

public interface CharacterHasBeenDefeatedInterface
{
    /// <summary>
    /// Enemies implement this instead of inheriting the defeat handling of the pc or npc classes.
    /// </summary>
    void charHasBeenDefeated(); //this is to play a sound when the enemy has been defeated. 
}
