/*
 * Caches the planet's centre and world-space radius at Start so CreateExplosion can have Spawn
 * place two copies of prefab inside that circle; reloadGame loads the scene at build index 0.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour
{
    public GameObject planete;
    public GameObject prefab;
    Vector2 planete_position;
    float planete_radius;
    Spawn script_spawn;
    
    // Start is called before the first frame update
    void Start()
    {
        script_spawn = GetComponent<Spawn>();
        planete_position = planete.transform.position;
        // World radius is collider radius times the x scale, e.g. 0.5 × 4 = 2; only the x scale is
        // used.
        planete_radius = planete.GetComponent<CircleCollider2D>().radius * planete.transform.localScale.x;

    }


    public void reloadGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    void CreateExplosion(){
        script_spawn.SpawnRandom(planete_position, planete_radius, prefab, 2);
    }
}
