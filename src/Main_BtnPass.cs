/*
 * Shakes this button's scale briefly every 10 seconds, starting after ten.
 */
using DG.Tweening;
using UnityEngine;

//泡泡过关界面动画
public class Main_BtnPass : MonoBehaviour
{

    void Start()
    {
        InvokeRepeating("AniBtn", 10, 10);
    }
    void AniBtn()
    {
        transform.DOShakeScale(0.5f, 0.5f);
    }

}
