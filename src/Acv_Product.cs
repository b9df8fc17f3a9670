/*
 * A level's saved result, stored as JSON; Collect_UIManager loads it from "<level>.lv" and grays
 * the item when bPass is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class Acv_Product
{
    public bool bPass;
    public string strName;  // 与G_Communication.strFileName的值对应
    public List<Acv_Layer> listLayer = new List<Acv_Layer>();

    public int modelCorrelation;// 用户设计的形状与结果的相关系数
    public int colorCorrelation;// 用户设计的颜色与结果的相关系数
    public int starCount;// 此关卡的星星数量
}
