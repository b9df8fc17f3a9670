/*
 * Builds the collection screen: each level in LevelManager's list that has a saved "<level>.lv"
 * product gets a CollectItem, gray once passed. Every Button under Canvas is routed to
 * ProcessEvent, which by object name and sprite replays a level in MainScene or opens
 * ExhibitionScene, passing the choice through G_Communication. GetArea needs the canvas and
 * viewport cached by InitUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Collect_UIManager : MonoBehaviour
{
    private RectTransform scrollViewArea;
    private float mWidth;
    private float mHeight;
    private float m_canvasScale;
    private Canvas mCanvas;
    /// <summary>
    /// Set only by GetArea; stays zero until it is called.
    /// </summary>
    public Vector4 area;

    void Start()
    {
        // InitUI must run before AddEvent, which wires only Buttons already under Canvas,
        // including those on the new items.
        InitUI();
        AddEvent();
        ReflushCoins();
    }

    private void ReflushCoins()
    {
        GameObject.Find("Canvas/Coin/Text").GetComponent<Text>().text = "" + Index_UIManager._inst.m_player.coins;
    }

    private void AddEvent() {
        Button[] btns = GameObject.Find("Canvas").GetComponentsInChildren<Button>();
        for(int i = 0; i < btns.Length; ++i) {
            Transform tf = btns[i].transform;
            // tf is declared inside the loop, so each listener keeps its own button's transform.
            btns[i].onClick.AddListener(() => {
                ProcessEvent(tf);
            });
        }
    }

    private void ProcessEvent(Transform tf) {
        // For "Product_3", strs[1] is "3"; a level name containing '_' is cut at its first
        // underscore.
        string[] strs = tf.name.Split('_');
        if (strs[0] == "Product") {
            // Passed items get sprites named "gray_..." in InitUI, so "gray" selects replay;
            // others open the exhibition with the full object name.
            if (tf.GetComponent<Image>().overrideSprite.name.Split('_')[0] == "gray") {
                G_Communication.strReplayName = strs[1];
                SceneManager.LoadScene("MainScene");
            } else {
                G_Communication.strFileName = tf.name;
                SceneManager.LoadScene("ExhibitionScene");
            }
        }
    }

    private void InitUI() {
        int count = 0;
        Transform contentTran = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        List<LevelBean> listLevel = LevelManager._Inst.m_listLevel;
        mCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        scrollViewArea = GameObject.Find("Canvas/Scroll View/Viewport").GetComponent<RectTransform>();
        for (int i = 0; i < listLevel.Count; i ++) {
            string levelName = listLevel[i].strName;
            Acv_Product pt = Acv_SaveManager.Load(levelName+".lv");
            if (pt != null) {
                GameObject model_item = Instantiate(Resources.Load<GameObject>("Prefabs/CollectItem"), contentTran);
                model_item.name = "Product_"+ levelName;
                // Find resolves the item by the name set just above; e.g. level "3" gets sprite
                // "Imgs/CollectProduct/Product_3".
                GameObject.Find("Canvas/Scroll View/Viewport/Content/Product_"+levelName+"/Product").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/CollectProduct/Product_"+ levelName);
                if (pt.bPass) {
                    // Passed levels swap background and product image for gray versions, e.g.
                    // "gray_Product_3", replacing the sprite set above.
                    model_item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/GrayCollectProduct/gray_collect1");
                    model_item.transform.Find("Product").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/GrayCollectProduct/gray_Product_" + levelName);
                }
                count ++;
            }
         }
    }

    public void OnBack() {
        if (G_Communication.strFrom == "index") {
            SceneManager.LoadScene("IndexScene");
        } else {
            Destroy(GameObject.Find("G_SoundManger"));
            SceneManager.LoadScene("MainScene");
        }
    }

    public void GetArea() {
        m_canvasScale = mCanvas.transform.localScale.x;
        mWidth = scrollViewArea.rect.width * m_canvasScale;
        mHeight = scrollViewArea.rect.height * m_canvasScale;
        area = CalculateArea(scrollViewArea.position, scrollViewArea.pivot);
    }

    private Vector4 CalculateArea(Vector3 position, Vector2 pivot) {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        // E.g. a 1080x1920 screen with a 1200-high viewport gives offset 720 and (-540, -1680,
        // 540, 240).
        return new Vector4(
            -screenWidth / 2,
            -screenHeight / 2 - (screenHeight - scrollViewArea.rect.height),
            screenWidth / 2,
            screenHeight / 2 - (screenHeight - scrollViewArea.rect.height)
        );
    }
}
