using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 首界面管理器
public class Index_UIManager : MonoBehaviour
{
    [HideInInspector]
    public Acv_Player m_player = new Acv_Player();

    /// <summary>
    /// The preload of MainScene. It is kept across visits: a load held back here blocks every later
    /// one, so a return from the store or collection reuses it until it is done.
    /// </summary>
    static AsyncOperation m_async;
    [HideInInspector]
    public static bool m_bStart = false;

    public static Index_UIManager _inst;

    /// <summary>
    /// Starts at 9 so the first Update shakes the Start button, then every 9 s.
    /// </summary>
    private float counter = 9f;
    private Transform m_tfStart;

    private void Awake()
	{
        _inst = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The flag is static and keeps its value across scene loads, so it is cleared on entry.
        m_bStart = false;
        StartCoroutine(LoadAsyncScene());

        GetPlayerInfo();

        m_tfStart = GameObject.Find("Canvas/Start").transform;
    }

    void GetPlayerInfo()
    {
        Acv_Player _player = Acv_SaveManager.LoadPlayer();
        if (_player != null)
        {
            m_player = _player;
        }
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;
        if (counter >= 9f)
        {
            counter = 0;
            m_tfStart.DOShakeRotation(5, 6);
        }
    }


    IEnumerator LoadAsyncScene()
    {
        yield return null;

        if (m_async == null || m_async.isDone)
        {
            m_async = SceneManager.LoadSceneAsync("MainScene");
        }
        AsyncOperation asyncOperation = m_async;

        //不允许马上转到场景，保证>=0.9
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone)
        {
            // With activation held, progress stops at 0.9 and isDone stays false until Start is
            // pressed.
            if (asyncOperation.progress >= 0.9f && m_bStart == true)
            {

                //设置为true 场景加载完毕后自动跳转
                asyncOperation.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
