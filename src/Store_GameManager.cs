/*
 * Builds the bottle shop from BottleManager's list and handles taps on its items. Each item is
 * named after its bottle and carries a price label. It also has a buy button, shown only for
 * unowned bottles, and a border marking the player's current bottle. Tapping an owned item selects
 * it. Tapping an unowned one buys and selects it if coins suffice, and the player is saved through
 * Acv_SaveManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Store_GameManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine("InitUI");
        ReflushCoins();
    }
    /**
     * 初始化
     */
    private IEnumerator InitUI()
    {
        Transform parent = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;

        string path = "Imgs/Shop/Product/";
        var list = BottleManager._inst.m_listBottle;
        for (int i = 0; i < list.Count; ++i)
        {
            string tempPath = path + list[i].strName;

            // The item name is the bottle name; ProcessEvent uses it both to find the item and as
            // the selected bottle.
            GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/StoreItem"), parent);
            item.name = list[i].strName;
            Sprite sprite = Resources.Load<Sprite>(tempPath);
            item.transform.Find("Product").GetComponent<Image>().overrideSprite = sprite;
            item.transform.Find("Btn/Coin/Text").GetComponent<Text>().text = "" + list[i].iPrice;
            if (list[i].iPrice > Index_UIManager._inst.m_player.coins)
            {
                item.transform.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
            }
            // The first bottle in the list never shows a buy button, so it is always selectable.
            if (HasPossessed(list[i].strName)|| i == 0)
            {
                item.transform.Find("Btn").gameObject.SetActive(false);
            }
            if (Index_UIManager._inst.m_player.strBottle == list[i].strName)
            {
                item.transform.Find("Border").gameObject.SetActive(true);
            }
        }

        // ProcessEvent looks up Btn and Border under the clicked transform, so each Button must
        // sit on an item root. tf is declared inside the loop so each listener keeps its own item.
        Button[] btns = parent.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; ++i)
        {
            Transform tf = btns[i].transform;
            btns[i].onClick.AddListener(() =>
            {
                ProcessEvent(tf);
            });
        }
        yield return null;
    }

    private void ProcessEvent(Transform tf)
    {
        Transform parent = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        // An inactive buy button marks an owned bottle, so the tap only changes the selection.
        if (tf.Find("Btn").gameObject.activeSelf == false)
        {
            parent.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
            tf.Find("Border").gameObject.SetActive(true);
            Index_UIManager._inst.m_player.strBottle = tf.name;
            Acv_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
        }
        else
        {
            // Reads back the label InitUI filled from iPrice; a tap with too few coins does
            // nothing.
            int price = System.Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text);
            if (price <= Index_UIManager._inst.m_player.coins)
            {
                parent.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
                tf.Find("Border").gameObject.SetActive(true);
                Index_UIManager._inst.m_player.strBottle = tf.name;

                Acv_SaveManager.UnlockBottle(tf.name);

                tf.Find("Btn").gameObject.SetActive(false);
                // With 500 coins, a 300 purchase leaves 200, and ReflushBtn then marks a 250 item
                // as insufficient.
                Index_UIManager._inst.m_player.coins -= price;
                ReflushCoins();
                Acv_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
                ReflushBtn();
            }
        }
    }

    /// <summary>
    /// Only ever switches buttons to the insufficient sprite, never back.
    /// </summary>
    private void ReflushBtn()
    {
        Transform viewPort = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        foreach (Transform son in viewPort)
        {
            if (son.Find("Btn").gameObject.activeSelf)
            {
                int price = System.Convert.ToInt32(son.Find("Btn/Coin/Text").GetComponent<Text>().text);
                if(price > Index_UIManager._inst.m_player.coins)
                {
                    son.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
                }
            }
        }
    }

    private void ReflushCoins()
    {
        GameObject.Find("Canvas/Coin/Text").GetComponent<Text>().text = "" + Index_UIManager._inst.m_player.coins;
    }

    private bool HasPossessed(string strName)
    {
        return Acv_SaveManager.IsExist(strName);
    }
}
