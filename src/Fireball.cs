/*
 * Gives the projectile a timed lifetime, 1 s normally or 4 s for the boss tags. On trigger contact
 * it removes itself when it meets a TO object, another enemy projectile tag or any of the enemy
 * tags checked. A normal efball or ebullet it meets is removed along with it.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {
    private float lifetime = 1f;

	// Use this for initialization
	void Start () {
		// Start runs after Instantiate has returned, so a tag the spawner sets straight after
		// spawning is already in place and selects the 4 s lifetime.
		if (gameObject.tag == "efballBoss" || gameObject.tag == "efballBossMode")
        {
            lifetime = 4f;
        }
        Destroy(gameObject, lifetime);
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "TO")
        {
            Destroy(gameObject);
        }
        // Only the normal efball and ebullet are removed together with this ball; the BossMode
        // variants survive, and only this ball goes.
        if (hit.gameObject.tag == "efball")
        {
            Destroy(hit.gameObject);
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "efballBossMode")
        {
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "ebullet")
        {
            Destroy(hit.gameObject);
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "ebulletBossMode")
        {
            Destroy(gameObject);
        }
        // Every enemy tag checked from here down removes only this ball and leaves the enemy
        // untouched.
        if (hit.gameObject.tag == "emelee")
        {
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "eboss")
        {
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "Enemy")
        {
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "emeleeBoss")
        {
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "espellBoss")
        {
            Destroy(gameObject);
        }
        if (hit.gameObject.tag == "ErangedBoss")
        {
            Destroy(gameObject);
        }
    }
}
