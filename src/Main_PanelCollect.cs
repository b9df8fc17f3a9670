/*
 * Runs the collection panel. Start parks it two screen widths to the left; OnCollect builds one
 * item per level that has a save file, wires its button and slides the panel in, and
 * OnCloseCollect slides it out and destroys the items. m_bCanClickCollect gates both, stays false
 * until the mould's DisablePhysics sets it, and is off while a slide runs. Clicking an item loads
 * MainScene to replay when its sprite is gray, otherwise ExhibitionScene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
public class Main_PanelCollect : MonoBehaviour {
    public static Main_PanelCollect _inst;
    private RectTransform m_rt;
    private RectTransform scrollViewArea;
    private float mWidth;   //遮罩范围宽度
    private float mHeight;  //遮罩范围高度
    private float m_canvasScale; //画布的缩放比例
    private Canvas mCanvas;//画布引用
    public Vector4 area;//画布区域
    [HideInInspector]
    public bool m_bCanClickCollect = false;

    private void Awake() {
        _inst = this;
    }

    private void Start() {
        m_rt = GetComponent<RectTransform>();
        // Two screen widths left keeps the panel fully off-screen until opened.
        m_rt.anchoredPosition = new Vector2(-Screen.width * 2, 0);
    }

    private IEnumerator InitCollectList() {
        InitUI();
        AddEvent();
        return null;
    }

    private void ShowRef(bool bShow) {
        // Hides or shows the reference picture and the UI manager's option buttons together.
        GameObject.Find("Canvas/Reference").transform.Find("Pos").gameObject.SetActive(bShow);
        Main_UIManager._inst.EnableForOption(bShow);
    }

    public void OnCollect() {
        if (m_bCanClickCollect) {
            StartCoroutine("InitCollectList");
            GameObject.Find("Canvas").transform.Find("Panel_Collect_Mask").gameObject.SetActive(true);
            ShowRef(false);
            // Cleared before the 0.5 s slide and set again in its completion callback, so a second
            // click mid-slide is ignored.
            m_bCanClickCollect = false;
            m_rt.DOAnchorPos(Vector2.zero, 0.5f).OnComplete(delegate {
                m_bCanClickCollect = true;
            });
        }
    }

    public void OnCloseCollect() {
        if (m_bCanClickCollect) {
            
            m_bCanClickCollect = false;
            // Cleanup waits until the panel is off-screen; items are destroyed so the next open
            // rebuilds them from the saves.
            m_rt.DOAnchorPos(new Vector2(-Screen.width * 2, 0), 0.5f).OnComplete(delegate {
                GameObject.Find("Canvas").transform.Find("Panel_Collect_Mask").gameObject.SetActive(false);
                ShowRef(true);
                Transform tfParent = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content").transform;
                Main_GameManager._inst.ClearChildren(tfParent);
                m_bCanClickCollect = true;
            });
        }
    }

    public void OnBottole() {
        // Static fields outlive the scene change, so StoreScene can read this value.
        G_Communication.strFrom = "main";
        SceneManager.LoadScene("StoreScene");
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    private void AddEvent() {
        Button[] btns = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content").GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++) {
            Button btn = btns[i];
            // btn and tf are declared inside the loop body, so each listener captures its own
            // button's transform.
            Transform tf = btn.transform;
            btn.onClick.AddListener(delegate {
                ProcessEvent(tf);
            });
        }
    }

    private void ProcessEvent(Transform tf) {
        string[] strArr = tf.name.Split('_');
        // Item names are Product_<level>, so the part after '_' is the level name.
        if (strArr[0] == "Product") {
            // A sprite name starting gray_ marks a passed level, as set in InitUI.
            if (tf.GetComponent<Image>().overrideSprite.name.Split('_')[0] == "gray") {
                G_Communication.strReplayName=strArr[1];
                SceneManager.LoadScene("MainScene");
            } else {
                G_Communication.strFileName = tf.name;
                SceneManager.LoadScene("ExhibitionScene");
            }
        }
    }

    private void InitUI() {
        int iCount = 0;
        Transform tfParent = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content").transform;
        List<LevelBean> listLv = LevelManager._Inst.m_listLevel;
        mCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        scrollViewArea = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport").GetComponent<RectTransform>();
        for (int i = 0; i < listLv.Count; i++) {
            string strName = listLv[i].strName;
            // Levels without a save file get no item.
            Acv_Product p = Acv_SaveManager.Load(strName + ".lv");
            if (p != null) {
                GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/CollectItem"), tfParent);
                go.name = "Product_" + strName;
                GameObject goProduct = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content/Product_" + strName + "/Product");
                Sprite sp = Resources.Load<Sprite>("Imgs/CollectProduct/Product_" + strName);
                goProduct.GetComponent<Image>().overrideSprite = sp;
                // Passed levels get gray frame and product sprites, which ProcessEvent reads to
                // choose replay.
                if (p.bPass) {
                    //灰色收集图标1  灰色产品图片
                    go.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/GrayCollectProduct/gray_collect" + 1);
                    go.transform.Find("Product").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/GrayCollectProduct/gray_Product_" + strName);
                }
                iCount++;
            }
        }
    }

    /// <summary>
    /// 获取ScrollView可视区域
    /// </summary>
    public void GetArea() {
        // Canvas X scale converts the viewport size to world units.
        m_canvasScale = mCanvas.transform.localScale.x;
        mWidth = scrollViewArea.rect.width * m_canvasScale;
        mHeight = scrollViewArea.rect.height * m_canvasScale;
        area = CalculateArea(scrollViewArea.position, scrollViewArea.pivot);
    }

    /// <summary>
    /// 计算ScrollView可视区域
    /// </summary>
    private Vector4 CalculateArea(Vector3 position, Vector2 pivot) {
        float halfMaxWidth = Screen.width / 2f;
        float halfMaxHeight = 4.85f;
        // Result is (-half screen width, -4.85, half viewport width, 4.85).
        return new Vector4(-halfMaxWidth, -halfMaxHeight, scrollViewArea.rect.width / 2, halfMaxHeight);
    }
}
