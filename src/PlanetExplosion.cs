/*
 * Destroys this object and spawns the explosion prefab scaled by 5; Destroy is deferred to the end
 * of the frame, so the rest of the method still runs.
 */
using UnityEngine;

public class PlanetExplosion : MonoBehaviour
{

    public GameObject explosion;

    public void Explosion(){
        Destroy(this.gameObject);
        GameObject new_explosion = Instantiate(explosion);
        new_explosion.transform.localScale = new Vector3(5,5,5);
    }
}
