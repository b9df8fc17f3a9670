/*
 * Runs one mould: the liquid renderers under Liquid, the per-cell Main_Liquid colliders under
 * LiquidCollider grouped by layer, the layer and tool reminders, and the progress slider. Awake
 * publishes the instance in _inst for Main_Liquid and others. After the mould lands on WallBottom,
 * physics is removed a second later and, after another second, the cell colliders are made
 * non-convex and layer 0 is opened. From then on Main_Liquid drives SetLiquidStep, which enables
 * one layer's colliders at a time. A layer may advance when every cell is full, or half-full for
 * the top layer.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模具管理
/// </summary>
public class Main_MouldController : MonoBehaviour {
    /// <summary>
    /// Assigned in InitObjs from Canvas/Progress; stays null when that object is absent, which
    /// InitProgress checks.
    /// </summary>
    [HideInInspector]
    public Slider m_progress;
    private Transform m_tfMould;
    private Transform m_tfLiquid;
    private Transform m_tfLiquidCollider;
    private Transform m_tfLiquidReminder;
    private Transform m_tfToolsReminder;
    /// <summary>
    /// Starts at -1 so the first SetToolsReminder call shows reminder 0.
    /// </summary>
    private int m_iToolsCount=-1;
    /// <summary>
    /// World height of the mould mesh; spawned tools are placed at this Y.
    /// </summary>
    private float m_fH = 0;
    private int m_iCurrentLiquidStep = 0;
    [HideInInspector]
    public List<Color> m_listColorRef = new List<Color>();
    public static Main_MouldController _inst;
    /// <summary>
    /// Set on the first WallBottom hit so later bounces don't replay the drop sound or schedule
    /// DisablePhysics again.
    /// </summary>
    private bool m_bDisPhysics = false;
    private void Awake() {
        _inst = this;
    }

    private void Start() {
        InitObjs();
        SetLiquidLayerReminder(0);
        m_fH = m_tfMould.GetComponent<MeshRenderer>().bounds.size.y;
        // 计算进度条
        InitProgress();
        // 获取液面参考
        ObtainColorRef();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitObjs() {
        // The mould mesh is the first child of Mould.
        m_tfMould = transform.Find("Mould").GetChild(0);
        m_tfLiquid = transform.Find("Liquid");
        m_tfLiquidCollider = transform.Find("LiquidCollider");
        m_tfLiquidReminder = transform.Find("LiquidReminder");
        m_tfToolsReminder = transform.Find("ToolsReminder");
        GameObject goProgress = GameObject.Find("Canvas/Progress");
        if (goProgress) {
            m_progress = goProgress.GetComponent<Slider>();
        }
    }


    /// <summary>
    /// 获取模具高度
    /// </summary>
    /// <returns></returns>
    public float GetH() {
        return m_fH;
    }

    /// <summary>
    /// 颜色参考
    /// </summary>
    private void ObtainColorRef() {
        foreach (Transform tfLayer in m_tfLiquid) {
            foreach (Transform tfVal in tfLayer) {
                Color cl = tfVal.GetComponent<MeshRenderer>().material.GetColor("_Color");
                m_listColorRef.Add(cl);
            }
        }
    }

    private void InitProgress() {
        float fTotal = 0;
        // Max value is the sum of every cell's full height, matching the rises Main_Liquid adds;
        // cells of 0.3, 0.3 and 0.4 give 1.0.
        foreach (Transform tfLayer in m_tfLiquidCollider) {
            foreach (Transform tfVal in tfLayer) {
                float fMax = tfVal.GetComponent<Main_Liquid>().GetMax();
                fTotal += fMax;
            }
        }
        if (m_progress) {
            m_progress.maxValue = fTotal;
        }
    }

    /// <summary>
    /// 碰撞底部
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision) {
        if ("WallBottom" == collision.transform.name) {
            if (!m_bDisPhysics) {
                G_SoundManager._Inst.PlaySound("Drop");
                // The guard is read before it is set, so only the first contact schedules
                // DisablePhysics, one second later.
                Invoke("DisablePhysics", 1);
            }
            m_bDisPhysics = true;
        }
    }

    /// <summary>
    /// 禁用物理
    /// </summary>
    private void DisablePhysics() {
        // Removing the Rigidbody and mesh collider freezes the mould where it landed; only then
        // does the collect button respond.
        Destroy(GetComponent<Rigidbody>());
        GetComponent<MeshCollider>().enabled = false;
        Main_PanelCollect._inst.m_bCanClickCollect = true;
        Invoke("DisableConvex", 1);
    }

    /// <summary>
    /// 禁用边缘碰撞面
    /// </summary>
    private void DisableConvex() {
        // Each cell collider is left non-convex and enabled; the SetLiquidStep(0) call after the
        // loop then disables every layer but the first.
        foreach (Transform tfLayer in m_tfLiquidCollider) {
            foreach (Transform tfCollider in tfLayer) {
                tfCollider.GetComponent<MeshCollider>().convex = false;
                tfCollider.GetComponent<MeshCollider>().enabled = false;
                tfCollider.GetComponent<MeshCollider>().enabled = true;
            }
        }
        SetLiquidStep(0);
    }

    /// <summary>
    /// 设置液体步骤提醒
    /// </summary>
    /// <param name="iLayer"></param>
    private void SetLiquidLayerReminder(int iLayer) {
        // Resolves the child references again before use.
        InitObjs();

        for (int i = 0; i < m_tfLiquidReminder.childCount; i++) {
            // Only the child at iLayer stays active; an index outside the children hides them all.
            m_tfLiquidReminder.GetChild(i).gameObject.SetActive(i == iLayer);
        }
    }

    /// <summary>
    /// Advances to the next tool reminder and spawns its tool, returning false when none are left.
    /// The counter grows on every call, even a failing one: with 3 reminders, calls one to three
    /// show reminders 0, 1 and 2 and return true, and the fourth gives 3 + 1 &gt; 3 and returns
    /// false.
    /// </summary>
    public bool SetToolsReminder() {
        m_iToolsCount++;
        Transform tfReminder = transform.Find("ToolsReminder");
        Transform tfTools = transform.Find("Tools");
        if (m_iToolsCount + 1 > tfReminder.childCount) {
            return false;
        }
        for (int i = 0; i < tfReminder.childCount; i++) {
            // 设置碰撞无效
            tfReminder.GetChild(i).GetComponent<MeshCollider>().enabled = false;
            if (m_iToolsCount == i) {
                tfReminder.GetChild(i).gameObject.SetActive(true);
            } else {
                tfReminder.GetChild(i).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < tfReminder.childCount; i++) {

            if (m_iToolsCount == i) {
                // The tool prefab folder is the second '_'-separated part of the mould's name, and
                // the file is the reminder's name.
                string[] strArr = transform.name.Split('_');
                GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Model/Tools/" + strArr[1] + "/" + tfReminder.GetChild(i).name), tfTools);
                go.name = tfReminder.GetChild(i).name;
                // The tool appears at x 3, at mould height, just in front of its reminder, and
                // grows from zero to full scale over 0.5 seconds.
                go.transform.position = new Vector3(3, m_fH, tfReminder.GetChild(i).position.z - 0.5f);
                go.transform.localScale = Vector3.zero;
                go.transform.DOScale(1, 0.5f);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 启用液体层
    /// </summary>
    /// <param name="iLayer"></param>
    private void ActiveLiquidLayer(int iLayer) {
        // Only layer iLayer's cell colliders stay enabled, so paint lands only on that layer.
        for (int i = 0; i < m_tfLiquidCollider.childCount; i++) {
            Transform tf = m_tfLiquidCollider.GetChild(i);
            if (iLayer == i) {
                foreach (Transform tfChild in tf) {
                    tfChild.GetComponent<MeshCollider>().enabled = true;
                }
            } else {
                foreach (Transform tfChild in tf) {
                    tfChild.GetComponent<MeshCollider>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 获取液体层数
    /// </summary>
    /// <returns></returns>
    public int GetLiquidTotalStep() {
        return m_tfLiquid.childCount;
    }

    /// <summary>
    /// 是否液体阶段结束
    /// </summary>
    /// <returns></returns>
    public bool IsLiquidStepFinished() {
        // True when the current step is the last layer index, e.g. step 2 of 3 layers; IsTopLayer
        // tests the same condition.
        if (m_iCurrentLiquidStep + 1 != GetLiquidTotalStep()) {
            return false;
        }
        return true;
    }

    public void SetLiquidStep(int iStep) {
        m_iCurrentLiquidStep = iStep;
        ActiveLiquidLayer(iStep);
    }

    /// <summary>
    /// 获取当前液体层数
    /// </summary>
    /// <returns></returns>
    public int GetCurrentLiquidStep() {
        return m_iCurrentLiquidStep;
    }

    /// <summary>
    /// 是否顶部层
    /// </summary>
    /// <returns></returns>
    public bool IsTopLayer() {
        if (m_iCurrentLiquidStep + 1 != GetLiquidTotalStep()) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否都有液体
    /// </summary>
    /// <returns></returns>
    public bool IsAllHasLiquid() {
        // Checks only the current layer's cells; a layer with no cells counts as true.
        foreach (Transform tf in m_tfLiquidCollider.GetChild(m_iCurrentLiquidStep)) {
            if (!tf.GetComponent<Main_Liquid>().HasLiquid()) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 是否全部满了
    /// </summary>
    /// <returns></returns>
    public bool IsAllFull() {
        foreach (Transform tf in m_tfLiquidCollider.GetChild(m_iCurrentLiquidStep)) {
            if (!tf.GetComponent<Main_Liquid>().IsFull()) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 能否进行下一步
    /// </summary>
    /// <returns></returns>
    public bool CanSetLiquidNextStep() {
        // The top layer may finish at half height per cell; every other layer must be full.
        if (IsTopLayer()) {
            return IsAllHasLiquid();
        } else {
            return IsAllFull();
        }
    }

    /// <summary>
    /// 是否有工具
    /// </summary>
    /// <returns></returns>
    public bool HasTools() {
        if (m_tfToolsReminder.childCount > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取引导对象
    /// </summary>
    public Transform GetGuideObj() {
        // Returns the first cell, layer by layer in hierarchy order, that is not yet full, or null
        // when all are full.
        foreach (Transform tfParent in m_tfLiquidCollider) {
            foreach (Transform tf in tfParent) {
                Main_Liquid lq = tf.GetComponent<Main_Liquid>();
                Transform tfMapping = lq.GetMapping();
                float fMax = lq.GetMax();
                if (tfMapping.GetComponent<MeshRenderer>().material.GetFloat("_Value") < fMax) {
                    return tf;
                }
            }
        }
        return null;
    }
}
