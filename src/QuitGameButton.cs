/*
 * Logs and quits the application; Application.Quit does nothing in the editor.
 */
using UnityEngine;

public class QuitGameButton : MonoBehaviour
{
    public void QuitGame()
    {
        Debug.Log("Game Quit");
        Application.Quit();
    }
}
