/*
 * Provides one sound and vibration service that survives scene loads. Awake publishes the instance
 * and restores the saved switches. PlaySound makes one AudioSource per clip name the first time
 * that name is asked for, then replays it. StopSound halts only sources already made. Vibrate
 * buzzes the handset when vibration is on. Both switches gate only new requests, so turning sound
 * off leaves a playing clip running.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音与震动管理, 挂在MainScene的G_SoundManger上, 切换场景时保留
/// </summary>
public class G_SoundManager : MonoBehaviour
{
    public static G_SoundManager _Inst;

    [HideInInspector]
    public bool m_bSound = true;
    [HideInInspector]
    public bool m_bVibration = true;

    // 每个声音一个AudioSource
    private Dictionary<string, AudioSource> m_dicSource = new Dictionary<string, AudioSource>();

    void Awake()
    {
        _Inst = this;
        DontDestroyOnLoad(gameObject);

        // 没有保存过设置时, 声音和震动都开着
        Acv_Config config = Acv_SaveManager.LoadConfig();
        if (config != null)
        {
            m_bSound = config.bSound;
            m_bVibration = config.bVibration;
        }
    }

    public void PlaySound(string strName)
    {
        if (!m_bSound)
        {
            return;
        }
        AudioSource source;
        // A repeated name reuses its source, so playing it again restarts that clip instead of
        // layering a second copy.
        if (!m_dicSource.TryGetValue(strName, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sounds/" + strName);
            m_dicSource.Add(strName, source);
        }
        source.Play();
    }

    public void StopSound(string strName)
    {
        AudioSource source;
        if (m_dicSource.TryGetValue(strName, out source))
        {
            source.Stop();
        }
    }

    public void Vibrate()
    {
        if (m_bVibration)
        {
            Handheld.Vibrate();
        }
    }
}
