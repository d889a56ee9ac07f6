/*
 * Reloads the scene at build index 0, as GameMaster.reloadGame does.
 */
using UnityEngine;

public class retryScript : MonoBehaviour
{
   
    public void reloadGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

}
