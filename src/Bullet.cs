/*
 * Removes the projectile after 2 s, after 3 s when it is tagged ebulletBoss, or at once while it
 * overlaps an object tagged TO.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    private float lifetime = 2f;

	// Use this for initialization
	void Start () {
        if (gameObject.tag == "ebulletBoss")
        lifetime = 3f;
        Destroy(gameObject, lifetime);
    }

    void OnTriggerStay(Collider hit)
    {
        if (hit.gameObject.tag == "TO")
        {
            Destroy(gameObject);
        }
    }
}
