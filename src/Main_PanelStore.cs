/*
 * Builds a store list from BottleManager's bottles, then lets each entry either select an owned
 * bottle or buy one when the player has enough coins. InitUI creates one StoreItem per bottle, and
 * ProcessEvent handles clicks on them. Every change of selection clears the colour UI through
 * ClearOld and saves the player through Acv_SaveManager. OnStoreOpen and OnStoreResume slide the
 * panel in and out, sharing one flag so the two slides never overlap.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Main_PanelStore : MonoBehaviour
{
    /// <summary>
    /// Set in Start and moved by both slide methods, so those methods need Start to have run first.
    /// </summary>
    private RectTransform m_rt;

    private void Start()
    {
        // InitUI contains no yield, so its whole body runs during this call and the list exists
        // before the coin display refreshes.
        StartCoroutine("InitUI");
        ReflushCoins();
        
        m_rt = GetComponent<RectTransform>();
        // Two screen widths to the left keeps the panel fully off-screen until OnStoreOpen slides
        // it to zero.
        m_rt.anchoredPosition = new Vector2(-2 * Screen.width, 0);
    }

    IEnumerator InitUI()
    {
        Transform tf = GameObject.Find("Canvas/Panel_Store/Scroll View/Viewport/Content").transform;
        string file_path = "Imgs/Shop/Product/";
        List<BottleBean> listBottle = BottleManager._inst.m_listBottle;
        for (int i = 0; i < listBottle.Count; i++)
        {
            string path = file_path + listBottle[i].strName;
            GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/StoreItem"), tf);
            item.name = listBottle[i].strName;
            Sprite sp = Resources.Load<Sprite>(path);
            item.transform.Find("Product").GetComponent<Image>().overrideSprite = sp;
            item.transform.Find("Btn/Coin/Text").GetComponent<Text>().text = listBottle[i].iPrice + "";
            // Affordability is checked against the coin count at build time; ReflushBtn applies
            // the same check again after a purchase.
            if (listBottle[i].iPrice > Index_UIManager._inst.m_player.coins)
            {
                item.transform.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
            }
            // Index 0 always counts as owned, so the first bottle never shows a buy button.
            if (HasPossessed(listBottle[i].strName) || i == 0)
            {
                item.transform.Find("Btn").gameObject.SetActive(false);
            }
            if (Index_UIManager._inst.m_player.strBottle == listBottle[i].strName)
            {
                item.transform.Find("Border").gameObject.SetActive(true);
            }
        }
        Button[] bs = tf.GetComponentsInChildren<Button>();
        for (int i=0;i<bs.Length;i++)
        {
            Transform tf1 = bs[i].transform;
            // Each pass copies the transform into its own tf1, so every closure passes its own
            // item; ProcessEvent reads Btn, Border and the name from it.
            bs[i].onClick.AddListener(() => ProcessEvent(tf1));
        }

        return null;
    }

    private void ProcessEvent(Transform tf)
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Store/Scroll View/Viewport/Content").transform;
        // A hidden Btn marks an owned bottle, which only needs its border moved and the selection
        // saved.
        if (!tf.Find("Btn").gameObject.activeSelf)
        {
            // Assumes the current strBottle names an item under Content.
            tfContent.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
            tf.Find("Border").gameObject.SetActive(true);
            Index_UIManager._inst.m_player.strBottle = tf.name;
            ClearOld();
            Acv_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
        }
        else
        {
            // The price is parsed back from the label that InitUI wrote.
            int count = Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text);
            // For example, a price of 300 with 500 coins leaves 200, and ReflushBtn then marks
            // every unowned item priced above 200.
            if (count <= Index_UIManager._inst.m_player.coins)
            {
                tfContent.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
                tf.Find("Border").gameObject.SetActive(true);
                Index_UIManager._inst.m_player.strBottle = tf.name;
                ClearOld();
                Acv_SaveManager.UnlockBottle(tf.name);
                tf.Find("Btn").gameObject.SetActive(false);
                Index_UIManager._inst.m_player.coins -= count;
                ReflushCoins();
                Acv_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
                ReflushBtn();
            }
        }
    }

    private void ReflushBtn()
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Store/Scroll View/Viewport/Content").transform;
       foreach(Transform tf in tfContent)
        {
            // Only visible buttons, meaning unowned items, are checked; this only ever sets the
            // insufficient sprite and never restores the normal one.
            if (tf.Find("Btn").gameObject.activeSelf && Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text)>Index_UIManager._inst.m_player.coins)
            {
                tf.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
            }
        }
    }

    private void ReflushCoins()
    {
        Main_GameManager._inst.SetCoins();
    }

    private bool HasPossessed(string strName)
    {
        return Acv_SaveManager.IsExist(strName);
    }
    
    private void ShowRef(bool bShow)
    {
        GameObject.Find("Canvas/Reference").transform.Find("Pos").gameObject.SetActive(bShow);
        Main_UIManager._inst.EnableForOption(bShow);
    }

    /// <summary>
    /// Hides the first child of every Top and Bottom slot and empties ColorBottle whenever the
    /// selected bottle changes.
    /// </summary>
    private void ClearOld()
    {
        GameObject goTop = GameObject.Find("Canvas/Color/Top");
        GameObject goBottom = GameObject.Find("Canvas/Color/Bottom");
        foreach (Transform child in goTop.transform)
        {
            child.GetChild(0).gameObject.SetActive(false);
        }
        foreach (Transform child in goBottom.transform)
        {
            child.GetChild(0).gameObject.SetActive(false);
        }
        GameObject colorBottle = GameObject.Find("Containers/ColorBottle");
        Main_GameManager._inst.ClearChildren(colorBottle.transform);
    }

    /// <summary>
    /// Cleared at the start of a slide and set again only in OnComplete, so clicks during the 0.5 s
    /// tween are ignored.
    /// </summary>
    private bool m_bCanClickCollect = true;

    public void OnStoreOpen()
    {
        if (m_bCanClickCollect)
        {
            ShowRef(false);
            m_bCanClickCollect = false;
            m_rt.DOAnchorPos(Vector2.zero, 0.5f).OnComplete(() =>
            {
                m_bCanClickCollect = true;
            });
        }
    }

    public void OnStoreResume()
    {
        if (m_bCanClickCollect)
        {
            m_bCanClickCollect = false;
            
            m_rt.DOAnchorPos(new Vector2(-2*Screen.width, 0), 0.5f).OnComplete(() =>
            {
                // The reference is restored only once the panel has fully left the screen.
                ShowRef(true);
                m_bCanClickCollect = true;
            });
        }
    }
}
