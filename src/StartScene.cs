using UnityEngine;
using TMPro;

public class StartScene : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       

    }


    /// <summary>
    /// Scene 0 is the start menu, 1 the game and 2 the end screen, as used across these scripts.
    /// </summary>
    public void StartTheGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
    public void Quitter(){
        Application.Quit();
    }
}
