/*
 * Drives the play scene's buttons and panels. Start picks the level, either a replay named through
 * G_Communication or the one after saved progress, and hands it to Main_GameManager. The handlers
 * then move a level through colouring, drying and scoring, then on to the next level or a scene
 * reload. m_bBtnActive blocks colour picks after the dryer is placed until StartNext resets it.
 * m_bReplay makes the level after a replay return to saved progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using DG.Tweening;

public class Main_UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is set before any Start in the scene runs.
    /// </summary>
    public static Main_UIManager _inst;
	private Animator m_aniOption;

    private bool m_bBtnActive = true;

    public bool m_bReplay = false;

	// Use this for initialization
	private void Awake()
    {
        _inst = this;
	}

    void Start()
    {
        int iLv = 1;
        if (G_Communication.strReplayName != null)
        {
            iLv = LevelManager._Inst.GetLevelNum(G_Communication.strReplayName);
            m_bReplay = true;
            // Cleared so a later load of the scene without OnReplay plays from saved progress
            // again.
            G_Communication.strReplayName = null;
        }
        else
        {
            iLv = Acv_SaveManager.GetCount("lv");
            // A saved count of 4 starts level 5.
            iLv++;
        }
        Main_GameManager._inst.StartLevel(iLv);

		GameObject goOption = GameObject.Find("Canvas/Panel_Option");
		m_aniOption = goOption.GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    #region Color Btn

    public void ProcessEvent_Color(Transform tf)
    {
        if (m_bBtnActive == false)
        {
            return;
        }
        if (Main_GameManager._inst.CanClick())
        {
            G_SoundManager._Inst.PlaySound("Bo");
            Main_GameManager._inst.SetBottle(tf.name);
            Main_GameManager._inst.ChoosedColor(tf.name);
        }
    }
    #endregion

    #region Dry
    public void OnDryer()
    {
        if (GameObject.Find("Containers/Dryer") == null)
        {
            Main_GameManager._inst.SetDryer();
            // Colour picks stay locked from here until StartNext sets the flag back to true.
            m_bBtnActive = Main_GameManager._inst.ActiveColorBtns(false);
        }
        HideDryerBtn();
    }

    public void HideDryerBtn()
    {
        GameObject.Find("Canvas/Dryer").SetActive(false);
        GameObject obj = GameObject.Find("Containers/ColorBottle");
        Main_GameManager._inst.ClearChildren(obj.transform);
    }
    #endregion
    
    public void OnDone()
    {
        // For the MilkTea level the mould's first child is moved to z = 0, keeping its x and y.
        if(LevelManager._Inst.GetCurrentLevelInfo().strName == "MilkTea")
        {
            Transform moldTf = GameObject.Find("Containers/Mould").transform.GetChild(0);
            Vector3 pos = moldTf.position;
            moldTf.position = new Vector3(pos.x, pos.y, 0);
        }
        Main_GameManager._inst.ClearChildren(GameObject.Find("Containers/Firework").transform);
        GameObject.Find("Canvas").transform.Find("Done").gameObject.SetActive(false);
        Destroy(GameObject.Find("Containers/Dryer"));

        Main_GameManager._inst.ShowScore();
        
    }

    /// <summary>
    /// Polls up to retryCount times, yielding 500 ms to the frames after each check that finds no
    /// loaded ad. From a count of 6 it waits at most 3 seconds. The ad is shown whether or
    /// not a load was seen, and the next one is requested at once. The shared counters are then
    /// reset for the next call. A scene load during the waits ends them, with no ad.
    /// </summary>
    private IEnumerator DoRewardAdShow()
    {
        // 重试加载广告
        while(Main_GameManager.retryCount > 0)
        {
            --Main_GameManager.retryCount;
            if (Pangolin._inst.isExpressRewardAdLoaded())
            {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        Pangolin._inst.ShowExpressRewardAd();
        Pangolin._inst.LoadExpressRewardAd();
        Main_GameManager.retryCount = 6;
        Main_GameManager.playCount = 0;
    }

    public void OnNextWithAd()
    {
        StartCoroutine(DoRewardAdShow());

        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(false);
        // Integer division drops the remainder first: 95 praise gives 95 / 30 = 3, tripled to 9
        // coins.
        int add = Main_GameManager._inst.m_iPraise / 30 * 3;    // three times
        Main_GameManager._inst.AddCoins(add);
        Main_GameManager._inst.AniCoins(add);
    }

    public void StartNext()
    {
        ClearLastLevel();
        // After a replay, play continues after saved progress rather than after the replayed
        // level. For example, replaying level 2 with a saved count of 6 continues at level 7.
        if (m_bReplay)
        {
            Main_GameManager._inst.StartLevel(Acv_SaveManager.GetCount("lv") + 1);
            m_bReplay = false;
        }
        else
        {
            Main_GameManager._inst.StartLevel(LevelManager._Inst.GetCurrentLevelIndex() + 1);
        }
        m_bBtnActive = true;
    }

    public void OnNext()
    {
        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(false);
        // Same rate without the ad: 95 praise gives 3 coins.
        int add = Main_GameManager._inst.m_iPraise / 30;
        Main_GameManager._inst.AddCoins(add);
        Main_GameManager._inst.AniCoins(add);
    }

    public void OnPass()
    {
        StartCoroutine(DoRewardAdShow());

        LevelBean levelInfo = LevelManager._Inst.GetCurrentLevelInfo();
        Acv_Product ap = new Acv_Product();
        ap.bPass = true;
        ap.strName = levelInfo.strName;
        // Marks the level as passed in a save entry named after the level, before the scene
        // reloads.
        Acv_SaveManager.Save(levelInfo.strName + ".lv", ap);

        SceneManager.LoadScene("MainScene");
    }

    public void HideUIForProduct(bool bHide)
    {
        // GameObject.Find only finds active objects, so everything hidden here must be active when
        // this is called with true.
        if (bHide)
        {
            Main_GameManager._inst.ClearChildren(GameObject.Find("Containers/ColorBottle").transform);
            Main_GameManager._inst.ClearChildren(GameObject.Find("Containers/Mould").transform);
            Destroy(GameObject.Find("Containers/Dryer"));
            Main_GameManager._inst.ClearChildren(GameObject.Find("Canvas/Reference/Pos").transform);
            GameObject.Find("Canvas").transform.Find("DryerProgress").gameObject.SetActive(false);

            GameObject topColor = GameObject.Find("Canvas/Color/Top");
            GameObject bottomColor = GameObject.Find("Canvas/Color/Bottom");
            Main_GameManager._inst.ClearChildren(topColor.transform);
            Main_GameManager._inst.ClearChildren(bottomColor.transform);

            GameObject.Find("Canvas/Progress").SetActive(false);
            GameObject.Find("Canvas/Reference").SetActive(false);

            GameObject.Find("Canvas/LeftBtn_Collect").SetActive(false);
            GameObject.Find("Canvas/LeftBtn_Bottle").SetActive(false);
            GameObject.Find("Canvas/RightBtn_Pass").SetActive(false);
        }
        else
        {
            // The restore branch goes through the Canvas transform because GameObject.Find does
            // not return the inactive objects it re-enables.
            GameObject.Find("Canvas").transform.Find("Progress").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Reference").gameObject.SetActive(true);

            GameObject.Find("Canvas").transform.Find("LeftBtn_Collect").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("LeftBtn_Bottle").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("RightBtn_Pass").gameObject.SetActive(true);
        }
    }
    private void ClearLastLevel()
    {
        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(false);

        HideUIForProduct(false);

        Transform tf = GameObject.Find("Containers/MainProduct").transform;
        Main_GameManager._inst.ClearChildren(tf);
        Destroy(GameObject.Find("Containers/RibbonFirwork"));
        Main_GameManager._inst.ClearChildren(GameObject.Find("Canvas/Praise").transform);
        Destroy(GameObject.Find("Containers/Love"));
    }

    public void OnOption()
    {
        var optionMask = GameObject.Find("Canvas").transform.Find("Panel_Option_Mask");
        optionMask.gameObject.SetActive(true);
        ShowOption(true);
        EnableForOption(false);
    }

    public void OnReplay()
    {
        // Start reads this name after the reload and plays the same level as a replay.
        G_Communication.strReplayName = LevelManager._Inst.GetCurrentLevelInfo().strName;
        SceneManager.LoadScene("MainScene");
    }
    public void ShowOption(bool bShow)
    {
        m_aniOption.SetBool("bExpend", bShow);
    }
    /// <summary>
    /// Turns the colliders of the colour bottles, tools and dryer on or off, so touches do not
    /// reach them while the option panel is open. The dryer is handled only if present.
    /// </summary>
    public void EnableForOption(bool bEnable)
    {
        // Bottle
        MeshCollider[] meshs = GameObject.Find("Containers/ColorBottle").transform.GetComponentsInChildren<MeshCollider>();
        foreach(MeshCollider mc in meshs)
        {
            mc.enabled = bEnable;
        }
        // Tools Bottle
        meshs = GameObject.Find("Containers/Tools").transform.GetComponentsInChildren<MeshCollider>();
        foreach (MeshCollider mc in meshs)
        {
            mc.enabled = bEnable;
        }
        GameObject dryer = GameObject.Find("Containers/Dryer");
        if (dryer)
        {
            dryer.GetComponent<MeshCollider>().enabled = bEnable;
        }
    }

}
