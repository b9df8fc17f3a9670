/*
 * Player coins and bottle, stored by Acv_SaveManager in the Player file.
 */
using UnityEngine;

public class Acv_Player
{
    public int coins;
    public string strBottle = "balsam_bottle_1"; // 当前装载的瓶子, 值为prefab中的瓶子
}
