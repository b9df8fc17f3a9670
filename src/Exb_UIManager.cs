/*
 * Builds the result screen for a finished product: on start it requests a reward ad and rebuilds
 * the saved product for display. The product name comes from the shared file name and selects the
 * level background, the saved layer data and the prefabs. The mould's liquid and tools are moved
 * onto a reference model and shown alone, and the saved match scores fill two sliders and a total.
 * Replay shows the reward ad and reloads the main scene with the same product; No opens the
 * collection scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Exb_UIManager : MonoBehaviour
{

    string m_productName;
    /// <summary>
    /// Static, so shared by every instance: the number of ad-ready checks left, spent by
    /// DoRewardAdShow and set back to 6 after each show.
    /// </summary>
    static int retryCount = 6;

    // Start is called before the first frame update
    void Start()
    {
        Pangolin._inst.LoadExpressRewardAd();  // 加载展示广告
        StartCoroutine("CreateProduct");
    }

    void SetBg()
    {
        Transform tf = GameObject.Find("Canvas/Bg").transform;
        // The level number is used as one-based, so level 3 reads m_listLevel[2]. It needs
        // m_productName, so this runs only after InitProduct has set it.
        int idx = LevelManager._Inst.GetLevelNum(m_productName);
        Sprite bg = Resources.Load<Sprite>("Imgs/ExBg/"+LevelManager._Inst.m_listLevel[idx - 1].exbBg);
        tf.GetComponent<Image>().overrideSprite = bg;
    }

    /// <summary>
    /// Contains no yield, so the whole body runs when the method is called.
    /// </summary>
    IEnumerator CreateProduct()
    {
        Transform tf_product = InitProduct();
        // Drops the mould by its own rendered height and centres it on x and z.
        float posY = tf_product.position.y - tf_product.GetComponent<MeshRenderer>().bounds.size.y;
        tf_product.position = new Vector3(0, posY, 0);
        return null;
    }

    Transform InitProduct()
    {
        // The second '_'-separated part is the product name: "Save_Cake" gives "Cake". A name with
        // no '_' makes splits[1] throw.
        string[] splits = G_Communication.strFileName.Split('_');
        string name = splits[1];
        m_productName = name;

        SetBg();

        Acv_Product product = Acv_SaveManager.Load(name + ".lv");

        //产品“模板”
        GameObject go_mould = Instantiate(Resources.Load<GameObject>("Model/Mould/Mould_" + name), GameObject.Find("MainProduct").transform);
        go_mould.name = "Mould_" + name;
        // The shown mould is not moved by physics and can be spun by dragging; every product
        // except MilkTea is also turned upside down about z.
        go_mould.GetComponent<Rigidbody>().isKinematic = true;
        go_mould.AddComponent<Comm_DragSelfRound>();
        go_mould.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        if (name != "MilkTea")
        {
            go_mould.transform.localEulerAngles += new Vector3(0, 0, 180);
        }
        // Hides every direct child except Liquid and Tools.
        foreach (Transform tf in go_mould.transform)
        {
            if (tf.name != "Liquid" && tf.name != "Tools")
            {
                tf.gameObject.SetActive(false);
            }
        }

        //Liquid
        Transform tf_liquid = go_mould.transform.Find("Liquid");
        for (int i = 0; i < product.listLayer.Count; i++)
        {
            for (int j = 0; j < product.listLayer[i].listLiquid.Count; j++)
            {
                Acv_Liquid liquid = product.listLayer[i].listLiquid[j];
                Transform tf = tf_liquid.Find("Layer/" + liquid.strName);
                MeshRenderer mr = tf.GetComponent<MeshRenderer>();
                // Each liquid gets its product's material by liquid name; reading mr.material then
                // works on this renderer's own copy, so the saved colour and height change this
                // layer only.
                mr.material = Resources.Load<Material>("Materials/" + name + "/" + liquid.strName);
                mr.material.color = new Color((float)liquid.r, (float)liquid.g, (float)liquid.b);
                tf.localScale = new Vector3(1, (float)liquid.scaleY, 1);
            }
        }

        //Tools
        Transform tf_toolsReminder = go_mould.transform.Find("ToolsReminder");
        Transform tf_tools = go_mould.transform.Find("Tools");
        // Each marker under ToolsReminder names a tool prefab; the tool is placed at the marker
        // with its collider off, so it is only displayed.
        foreach (Transform tf in tf_toolsReminder)
        {
            string strName = tf.name;
            GameObject go_tool = Instantiate(Resources.Load<GameObject>("Model/Tools/" + name + "/" + strName), tf_tools);
            go_tool.name = strName;
            go_tool.transform.position = tf.position;
            go_tool.GetComponent<MeshCollider>().enabled = false;
        }


        //Ref
        Transform tf_ref = Instantiate(Resources.Load<Transform>("Model/Ref/Ref_" + name), GameObject.Find("MainProduct").transform);
        tf_ref.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        tf_ref.position = Vector3.zero;
        tf_ref.gameObject.AddComponent<Comm_DragSelfRound>();

        // Liquid and tools move onto the reference model and shift by half its height, up for the
        // flipped products and down for MilkTea, to match the 180-degree turn given to the mould.
        tf_liquid.SetParent(tf_ref);
        float height = tf_ref.GetComponent<MeshRenderer>().bounds.size.y;
        if (name != "MilkTea")
        {
            tf_liquid.position += new Vector3(0, height/2, 0);
        }
        else
        {
            tf_liquid.position -= new Vector3(0, height/2, 0);
        }

        if (tf_tools)
        {
            tf_tools.SetParent(tf_ref);
            if (name != "MilkTea")
            {
                tf_tools.position += new Vector3(0, height/2, 0);
            }
            else
            {
                tf_tools.position -= new Vector3(0, height/2, 0);
            }
        }

        // After this only the liquid and tools stay visible, carried by the draggable reference
        // model.
        go_mould.SetActive(false);
        tf_ref.GetComponent<MeshRenderer>().enabled = false;


        //Slider
        GameObject.Find("Canvas/ModelSame/Slider").GetComponent<Slider>().value = product.modelCorrelation / 100f;
        GameObject.Find("Canvas/ModelSame/Text").GetComponent<Text>().text = product.modelCorrelation + "%";

        GameObject.Find("Canvas/ColorSame/Slider").GetComponent<Slider>().value = product.colorCorrelation / 100f;
        GameObject.Find("Canvas/ColorSame/Text").GetComponent<Text>().text = product.colorCorrelation + "%";

        // The total is the mean of both scores, truncated: 80 and 65 give 0.725, shown as 72%.
        float percent = (product.colorCorrelation + product.modelCorrelation)/ 200.0f;
        GameObject.Find("Canvas/MatchValue").GetComponent<Text>().text = (int)(percent * 100) + "%";

        return go_mould.transform;
    }

    IEnumerator DoRewardAdShow()
    {
        // At most six checks 500 ms apart, up to 3 s, then the ad is shown either way. The waits
        // yield, so the frames and the ad's loading go on; a scene load meanwhile ends them.
        while (retryCount > 0)
        {
            retryCount--;
            if (Pangolin._inst.isExpressRewardAdLoaded())
            {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }

        Pangolin._inst.ShowExpressRewardAd();
        // A new ad is requested right after the show, and the play counter restarts.
        Pangolin._inst.LoadExpressRewardAd();
        retryCount = 6;


        Main_GameManager.playCount = 0;
    }

    public void OnReplay()
    {
        // StartCoroutine runs the first check at once, so an ad that is already loaded is shown
        // before the scene change below.
        StartCoroutine(DoRewardAdShow());

        // The main scene reads this name to replay the same product; the sound manager object is
        // destroyed before the load.
        G_Communication.strReplayName = m_productName;
        Destroy(GameObject.Find("G_SoundManger"));
        SceneManager.LoadScene("MainScene");
    }

    public void OnNo()
    {
        SceneManager.LoadScene("CollectScene");
    }
}
