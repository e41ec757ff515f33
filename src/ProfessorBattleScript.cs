using UnityEngine;

public class ProfessorBattleScript : MonoBehaviour, CharacterHasBeenDefeatedInterface
{
    public void charHasBeenDefeated()
    {
        // Marks the professor defeated through the persistence manager rather than on the
        // overworld object.
        DataPersistenceManager.instance.setProfAsDefeated();
    }
}
