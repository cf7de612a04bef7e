/*
 * Acts as the central game controller, reached through the static instance. It tracks score and
 * distance, drives the HUD, removes the intro cutscene and shows the death screen. StartGame runs
 * once the intro ends and starts the distance counter. OnDead swaps to the results canvas and
 * stops the music, and Restart reloads the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameState : MonoBehaviour
{
    public int m_riverDirX = 0;
    public int m_riverDirY;

    private int m_distance = 0;
    private int m_score = 0;
    [SerializeField]
    private GameObject m_player;

    private AudioManager m_audioM;

    [SerializeField]
    private Text m_scoreUI;
    [SerializeField]
    private Text m_distance_UI;
    [SerializeField]
    private Canvas m_defaultUI;
    [SerializeField]
    private Canvas m_deadUI;
    [SerializeField]
    private Text m_finalDistance;
    [SerializeField]
    private Text m_finalScore;

    [SerializeField]
    private GameObject m_cutscene;
    [SerializeField]
    private GameObject m_cutsceneCam;
    [SerializeField]
    private GameObject m_mainCam;
    [SerializeField]
    private GameObject m_introChar;

    /// <summary>
    /// Awake runs before any Start, so other scripts can use instance from their Start onward; a
    /// second GameState logs an error but still replaces the first.
    /// </summary>
    void Awake()
    {
        m_audioM = this.GetComponent<AudioManager>();

        m_defaultUI.gameObject.SetActive(false);
        // Forces the y direction to 1 whatever value was set in the Inspector.
        m_riverDirY = 1;

        if(instance != null)
        {
            Debug.LogError("A GameState instance already exists!");
        }
        instance = this;
    }

    public void StartGame()
    {
        Destroy(m_cutscene);
        Destroy(m_cutsceneCam);
        Destroy(m_introChar);

        m_mainCam.SetActive(true);

        // The distance counter only begins here, so no metres are counted during the intro.
        StartCoroutine(AddDistance());
        m_defaultUI.gameObject.SetActive(true);
        m_player.transform.position = new Vector3(0, -2.66f, -179.58f);
    }


    public static GameState instance = null;

    public void UpdateScore(int _scoreDelta)
    {
        m_score += _scoreDelta;
        m_scoreUI.text = m_score.ToString();
    }

    public void UpdateDistance(int _distanceDelta)
    {
        m_distance += _distanceDelta;
        m_distance_UI.text = m_distance + "m";
    }

    /// <summary>
    /// Adds one metre every 0.125 seconds, which makes eight per second; each run schedules the
    /// next by starting a new coroutine after its wait.
    /// </summary>
    IEnumerator AddDistance()
    {
        yield return new WaitForSeconds(0.125f);
        UpdateDistance(1);
        StartCoroutine(AddDistance());
    }

    public void OnDead()
    {
        m_defaultUI.gameObject.SetActive(false);
        m_deadUI.gameObject.SetActive(true);
        m_finalDistance.text = "You travelled " + m_distance + "m";
        m_finalScore.text = "And collected " + m_score + " coins";
        // Gives the player's Rigidbody a single downward push.
        m_player.GetComponent<Rigidbody>().AddForce(new Vector3(0, -500, 0));
        // Requires an AudioManager on the same object, which Awake fetched.
        m_audioM.StopMusic();
    }
    public void Restart()
    {
        Debug.Log("Restarting");
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    public void Quit()
    {
        Application.Quit();
    }
}
