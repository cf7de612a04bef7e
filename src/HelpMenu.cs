using UnityEngine;
using UnityEngine.SceneManagement;

public class HelpMenu : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // BButton must exist as an input axis, or GetButtonDown throws.
        if (Input.GetButtonDown("BButton"))
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
