/*
 * Menu button handlers: two load a scene by its name and the third quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    public void Play()
    {
        SceneManager.LoadScene("My Scene 2");
    }

    public void Help()
    {
        SceneManager.LoadScene("Help");
    }

    public void Exit()
    {
        Application.Quit();
    }



}
