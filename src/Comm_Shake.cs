using UnityEngine;
using DG.Tweening;

/// <summary>
/// 成品轻轻晃动, 每5秒一次, 和Comm_AniBtn一样
/// </summary>
public class Comm_Shake : MonoBehaviour
{
    // 从5开始, 加上后马上晃动
    float counter = 5;

    void Update()
    {
        counter += Time.deltaTime;
        if (counter >= 5)
        {
            counter = 0;
            transform.DOShakeScale(4, 0.1f, 5, 90, true);
        }
    }
}
