/*
 * Holds the data for one level. The constructor sets only the name. Both paint lists start empty
 * rather than null, and cameraPosType starts at Default's value, 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡信息: 名称, 背景与底面颜色名, 展览背景, 相机位置类型, 小颜料与普通颜料
/// </summary>
public class LevelBean
{
    // 相机位置类型
    [HideInInspector]
    public static int Default = 0;
    [HideInInspector]
    public static int Top = 1;
    [HideInInspector]
    public static int Front = 2;

    public string strName;
    public string strBack;
    public string strBottom;
    public string exbBg;
    public int cameraPosType = Default;
    public List<string> listMini = new List<string>();
    public List<string> listNormal = new List<string>();

    public LevelBean(string strName)
    {
        this.strName = strName;
    }
}
