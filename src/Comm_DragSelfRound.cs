/*
 * Turns the object about its local Y axis while a drag picks it. Start joins the static drag event
 * and OnDestroy leaves it.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

/// <summary>
/// 拖动自身时, 按水平拖动量绕竖直轴旋转
/// </summary>
public class Comm_DragSelfRound : MonoBehaviour
{
    private float m_speed = 0.5f;

    void Start()
    {
        EasyTouch.On_Drag += OnDrag;
    }

    void OnDestroy()
    {
        EasyTouch.On_Drag -= OnDrag;
    }

    void OnDrag(Gesture g)
    {
        if (g.pickedObject == gameObject)
        {
            // A drag with x of 10 lowers the Y angle by 5 degrees.
            transform.localEulerAngles += new Vector3(0, -g.deltaPosition.x * m_speed, 0);
        }
    }
}
