/*
 * Shows a damage number near a combatant for two seconds. InstantiateFloatingText spawns the
 * prefab, writes the amount with a leading minus sign, waits, then destroys it. The player and
 * enemy cases differ only in the anchor point and the side of the horizontal offset.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class BattleFloatingText : MonoBehaviour
{
    public GameObject floatingTextPrefab;
    public bool isPlayer;
    public bool isEnemy;

    /// <summary>
    /// This has to be started with StartCoroutine for the wait and the cleanup to run. With neither
    /// isPlayer nor isEnemy set it spawns nothing.
    /// </summary>
    public IEnumerator InstantiateFloatingText(int dmg)
    {
        if (isPlayer)
        {
            GameObject floatingText = Instantiate(floatingTextPrefab, transform.position + new Vector3(1f, 3.5f, 0f), Quaternion.identity, transform);
            floatingText.GetComponent<TMP_Text>().text = "-" + dmg;
            yield return new WaitForSeconds(2f);
            Destroy(floatingText);
        }
        else if (isEnemy)
        {
            // Enemy text is anchored on the first Unit found among this object's children and
            // offset to the left, but it is still parented to this transform.
            GameObject floatingText = Instantiate(floatingTextPrefab, GetComponentInChildren<Unit>().gameObject.transform.position + new Vector3(-1f, 3.5f, 0f), Quaternion.identity, transform);
            floatingText.GetComponent<TMP_Text>().text = "-" + dmg;
            yield return new WaitForSeconds(2f);
            Destroy(floatingText);
        }
    }
}
