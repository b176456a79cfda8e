/*
 * Public parameterless handlers that each load one scene by name (Main, Bridges or Pathfinding) or
 * quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public void LoadMainScene()
    {
        SceneManager.LoadScene("Main");
    }
    
    public void LoadBridgesScene()
    {
        SceneManager.LoadScene("Bridges");
    }
    
    public void LoadPathfindingScene()
    {
        SceneManager.LoadScene("Pathfinding");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
