/*
 * Deactivates the parent object when a DeathWorm-tagged collider leaves this trigger.
 */
using UnityEngine;

public class SpawnPlatform : MonoBehaviour
{
    void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.tag == "DeathWorm")
        {
            gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

}
