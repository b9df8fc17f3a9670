/*
 * Builds a fixed list of eighteen priced bottles at startup and exposes it through a static
 * instance. Awake stores the instance, then Start fills m_listBottle through InitBottle, so the
 * list stays empty until Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottleManager : MonoBehaviour
{
    public static BottleManager _inst;//当前单例对象

    [HideInInspector]
    public List<BottleBean> m_listBottle = new List<BottleBean>();
    void Awake()
    {
        // If a second BottleManager exists, whichever Awake runs last owns this reference.
        _inst = this;

    }


    // Start is called before the first frame update
    void Start()
    {
        InitBottle();
    }

    /// <summary>
    /// Prices rise by 50 per bottle, from 100 up to 950; a second call would append duplicates.
    /// </summary>
    void InitBottle()
    {
        AddBottle("balsam_bottle_1",100);
        AddBottle("balsam_bottle_2",150);
        AddBottle("balsam_bottle_3",200);
        AddBottle("balsam_bottle_4",250);
        AddBottle("balsam_bottle_5", 300);
        AddBottle("balsam_bottle_6", 350);
        AddBottle("balsam_bottle_7", 400);
        AddBottle("balsam_bottle_8", 450);
        AddBottle("balsam_bottle_9",500);
        AddBottle("balsam_bottle_10", 550);
        AddBottle("balsam_bottle_11", 600);
        AddBottle("balsam_bottle_12", 650);
        AddBottle("balsam_bottle_13",700);
        AddBottle("balsam_bottle_14", 750);
        AddBottle("balsam_bottle_15", 800);
        AddBottle("balsam_bottle_16", 850);
        AddBottle("balsam_bottle_17",900);
        AddBottle("balsam_bottle_18", 950);
    }

    /// <summary>
    /// Appends in call order, so index 0 holds balsam_bottle_1 at 100.
    /// </summary>
    void AddBottle(string strName, int iPrice)
    {
        BottleBean bb = new BottleBean();
        bb.strName = strName;
        bb.iPrice = iPrice;
        m_listBottle.Add(bb);
    }
}
