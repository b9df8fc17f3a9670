/*
 * Lets a tool piece be dragged by touch and snapped onto its slot on the mould. Start finds the
 * slot named like this object and subscribes to EasyTouch's static events. A release within one
 * unit snaps the piece, unsubscribes it and asks Main_MouldController whether slots remain; when
 * none do, the done button is shown.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class Main_Tools : MonoBehaviour {

    /// <summary>
    /// Scales drag deltas to world units, so a 100-pixel drag moves the piece 1 unit.
    /// </summary>
    private float m_speed = 0.01f;

    // Use this for initialization
    void Start () {

        GameObject containerMould = GameObject.Find("Containers/Mould");
        if(containerMould)
        {
            Transform moldController = containerMould.transform.GetChild(0);

            Transform tf = moldController.Find("ToolsReminder").Find(transform.name);
            m_target = tf;
        }
        

        // These events are static, so OnDestroy must remove the handlers or they would outlive the
        // object.
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_Drag += OnDrag;
    }

    private void ReleaseTouch()
    {
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_Drag -= OnDrag;
    }

    private Transform m_target;
    private bool m_bSet = false;

    void OnDestroy()
    {
        ReleaseTouch();
    }

    void OnTouchUp(Gesture g)
    {
        if (m_target)
        {
            if (Vector3.Distance(m_target.position, transform.position) <= 1f)
            {
                transform.position = m_target.position;             // 自动吸附
                m_bSet = true;
                G_SoundManager._Inst.PlaySound("Attach");
                G_SoundManager._Inst.Vibrate();
                // Unsubscribing here keeps the snapped piece from moving on later drags.
                ReleaseTouch();
                if (Main_MouldController._inst.SetToolsReminder())
                {
                    // 还有其他的已配件
                }
                else
                {
                    // 完成了所有配件
                    Main_GameManager._inst.SetDoneBtn();
                }
            }
        }
    }

    void OnDrag(Gesture g)
    {
		transform.position += new Vector3(g.deltaPosition.x * m_speed, g.deltaPosition.y * m_speed, 0);
	}
}
