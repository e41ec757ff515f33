using UnityEngine;

/// <summary>
/// Sprite is hidden through its own child object, so the potion's trigger object itself stays
/// active after collection.
/// </summary>
public class HealthPot : MonoBehaviour
{
    //unique ID for the item. This id's should be unique overall
    [SerializeField] private string id;

    private bool collected = false;
    private SpriteRenderer visual;

    //This lets me generate an id by clicking on elipses. Gives a guid each time
    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void Awake()
    {
        visual = GetComponentInChildren<SpriteRenderer>();
    }

    private void Update()
    {
        // Re-hides the sprite every frame once collected, so anything that turns it back on is
        // overridden.
        if (collected == true)
        {
            visual.gameObject.SetActive(false);
        }

    }
    //When called, the health potion is collected and should disappear
    public void Collect()
    {
        if (collected == true)
        {
            return;
        }
        Inventory.instance.numOfHealthPotions++;
        collected = true;
        visual.gameObject.SetActive(false);
    }
}
