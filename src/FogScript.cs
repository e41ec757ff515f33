/*
 * Shows this object's sprite once the player's PlayerStoreInfo reports leaving the classroom;
 * nothing here hides it again.
 */
using UnityEngine;

public class FogScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStoreInfo>().hasLeftClassroom)
        {
            if(!GetComponent<SpriteRenderer>().enabled)
            {
                GetComponent<SpriteRenderer>().enabled = true;
            }

            
        }

        
    }
}
