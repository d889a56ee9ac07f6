/*
 * Places prefab instances at random points around a centre. RandomCircle returns a point at a
 * given distance and a random angle, and SpawnRandom and playAnnimation pick that distance
 * uniformly up to the radius, so points gather toward the centre rather than filling the disc
 * evenly.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    Vector3 RandomCircle ( Vector2 center, float radius )
    {
        // Mathf.Cos and Mathf.Sin read ang in radians, and the Vector2 return value converts to a
        // Vector3 with z set to 0.
        float ang = Random.value * 360;
        Vector2 pos;
        pos.x = center.x + radius * Mathf.Cos( ang );
        pos.y = center.y - radius * Mathf.Sin( ang );
        return pos;
    }

    public void SpawnRandom(Vector2 planet_position, float planet_radius, GameObject prefab, int number){

        for(int i = 0; i < number; i++){
            Vector2 pos = RandomCircle(planet_position, Random.Range(0f, planet_radius));
            Quaternion rot = Quaternion.identity;
            Instantiate(prefab, pos, rot);
        }

    }

    public void playAnnimation(Vector2 planet_position, float planet_radius, GameObject prefab){

            Vector2 pos = RandomCircle(planet_position, Random.Range(0f, planet_radius));
            Quaternion rot = Quaternion.identity;
            // The single instance is destroyed 2 seconds after it spawns.
            Destroy(Instantiate(prefab, pos, rot), 2);

    }
}
