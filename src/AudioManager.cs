using UnityEngine;

/// <summary>
/// Start fails with a null reference unless an AudioSource is on the same object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private AudioSource m_music;
    [SerializeField]
    private AudioClip m_wavesTheme;

    // Start is called before the first frame update
    void Start()
    {
        m_music = this.GetComponent<AudioSource>();
        m_music.clip = m_wavesTheme;
        m_music.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_music.isPlaying)
        {
            // After the clip ends it restarts from this fixed offset, not from zero.
            m_music.time = 5.581f;
            m_music.Play();
        }
    }

    public void StopMusic()
    {
        m_music.Stop();
        // Disabling stops Update, which would otherwise restart the stopped music.
        enabled = false;
    }
}
