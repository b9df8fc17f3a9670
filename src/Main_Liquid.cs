/*
 * Tracks the fill level of one mould cell that paint is poured into. Start pairs this collider
 * object with the same-named renderer under the mould's Liquid/Layer, whose material "_Value" then
 * holds the fill state. Each particle collision from a pouring bottle raises that value, stretches
 * this object's Y scale to match, feeds the mould's progress slider and lets Main_MouldController
 * decide whether to open the next layer. Once the cell is full, the next hit plays a finish sound,
 * a firework and an emoji, once per cell. HasLiquid and IsFull are the thresholds the controller
 * reads for each layer.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Main_Liquid : MonoBehaviour {

    private Material m_mtMapping;
    private float m_minLiquid;
    private float m_maxLiquid;
    private float m_fSpeed=1;
    private Transform m_tfMapping;
    private bool m_bShowDryer = false;
    private float m_fLayerDelayCounter = 0;
    private bool m_bPlaySound = false;
    private List<ParticleSystem.Particle> listParticle = new List<ParticleSystem.Particle>();
    private Vector3 m_vtLastPoint = Vector3.zero;
    public string _ColorName;

    private void Start() {
        // Three parents up is the mould root (cell, layer, LiquidCollider); Find returns null if
        // no renderer there carries this object's name, and the next line then fails.
        m_tfMapping = transform.parent.parent.parent.Find("Liquid/Layer/" + transform.name);
        // Renderer.material gives this renderer its own material instance, so color and fill
        // changes stay on this cell.
        m_mtMapping = m_tfMapping.GetComponent<MeshRenderer>().material;

        if (_ColorName != "") {
            m_mtMapping.SetColor("_Color", Main_GameManager._inst.m_colorManager.GetColor(_ColorName));
        }
        // 设置液面位置
        float fH = m_tfMapping.GetComponent<MeshRenderer>().bounds.size.y;
        m_maxLiquid = fH;
        // The fill starts just below zero, so HasLiquid and IsFull are both false until paint
        // lands.
        m_minLiquid = -0.011f;
        m_mtMapping.SetFloat("_Value", m_minLiquid);
    }

    public Transform GetMapping() {
        return m_tfMapping;
    }

    /// <summary>
    /// 检测碰撞
    /// </summary>
    /// <param name="other"></param>
    private void OnParticleCollision(GameObject other) {
        // The particle object sits under the bottle, whose controller says whether it is tipped;
        // hits from an upright bottle change nothing.
        Transform tf = other.transform.parent;
        // 颜料瓶不是倒下的状态
        if (!tf.GetComponent<Main_ColorBottleController>().IsPour()) {
            return;
        }
        // 单步反映颜色
        if (LevelManager._Inst.IsMini(other.gameObject.transform.parent.name)) {
            m_fSpeed = 0.4f;
        } else {
            m_fSpeed = 0.8f;
        }

        ParticleSystem pSystem = other.GetComponent<ParticleSystem>();
        // When a particle entered the trigger, the first one marks the ripple spot and the point
        // used later for the firework; with none, the previous point is kept.
        pSystem.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, listParticle);
        if (listParticle.Count > 0) {
            ParticleSystem.Particle par = listParticle[0];
            Main_GameManager._inst.ShowRipple(par.position);
            m_vtLastPoint = par.position;
        }
        ParticleSystem.MainModule mainModule = pSystem.main;
        Color cl = mainModule.startColor.color;
        // Forcing alpha to 1 keeps the cell color opaque whatever alpha the particles start with.
        cl.a = 1;
        LiquidUp(m_fSpeed, cl);

        // The layer check runs after the rise, so the hit that fills the last cell already counts.
        if (Main_MouldController._inst.CanSetLiquidNextStep()) {
            if (!Main_MouldController._inst.IsLiquidStepFinished()) {
                // Once the current layer can advance, this counter adds frame time on every
                // collision callback. After 2 seconds in total, the next layer's colliders are
                // enabled and the counter starts again for that layer.
                m_fLayerDelayCounter += Time.deltaTime;
                if (m_fLayerDelayCounter >= 2) {
                    m_fLayerDelayCounter = 0;
                    Main_MouldController._inst.SetLiquidStep(Main_MouldController._inst.GetCurrentLiquidStep() + 1);
                }
            } else {
                // The flag belongs to this cell, so this cell asks for the dryer button at most
                // once.
                if (!m_bShowDryer) {
                    m_bShowDryer = true;
                    Main_GameManager._inst.SetDryerBtn();
                }
            }
        }
    }

    /// <summary>
    /// 液态上升
    /// </summary>
    /// <param name="fSpeed"></param>
    /// <param name="cl"></param>
    private void LiquidUp(float fSpeed, Color cl) {
        // Once full, the value stops rising and the finishing branch runs instead.
        if (!IsFull()) {
            m_mtMapping.SetColor("_Color", cl);
            // Example: speed 0.8 with a 0.02 s frame adds 0.016 per collision callback, to both
            // the fill and the progress slider.
            float rise = Time.deltaTime * fSpeed;
            float val = m_mtMapping.GetFloat("_Value") + rise;
            m_mtMapping.SetFloat("_Value", val);
            m_mtMapping.SetFloat("_AlphaScale", 0.5f);

            // 液面上升 碰撞盒跟随上升
            UpCollider(val);

            // 进度条
            Main_MouldController._inst.m_progress.value += rise;


            // 取消引导
            Transform bottle = Main_GameManager._inst.GetCurrentBottle();
            if (bottle) {
                bottle.GetComponent<Main_ColorBottleController>().ClearGuideCounter();
            }
        } else {
            // Guard keeps the finish sound, firework and emoji to a single time per cell.
            if (!m_bPlaySound) {
                m_bPlaySound = true;
                G_SoundManager._Inst.PlaySound("StepFinish");
                // 烟花
                Transform tfFirework = Instantiate(Resources.Load<Transform>("Prefabs/MiniFirework"), GameObject.Find("Containers/Firework").transform);
                tfFirework.position = m_vtLastPoint;
                // 开心表情
                Main_GameManager._inst.ShowEmoji();
            }
        }
    }

    /// <summary>
    /// 碰撞盒上升
    /// </summary>
    /// <param name="val"></param>
    private void UpCollider(float val) {
        // Scale is the fill fraction of full height: value 0.25 of max 0.5 gives Y scale 0.5, so
        // the collider top follows the liquid surface.
        val = val / m_maxLiquid;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x, val, scale.z);
    }

    /// <summary>
    /// 是否有液态
    /// </summary>
    /// <returns></returns>
    public bool HasLiquid() {
        // Half height counts as having liquid; for max 0.4 that is 0.2 and above. The top layer
        // needs only this to finish.
        if (m_mtMapping.GetFloat("_Value") >= m_maxLiquid * 0.5f) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否满了
    /// </summary>
    /// <returns></returns>
    public bool IsFull() {
        if (m_mtMapping.GetFloat("_Value") >= m_maxLiquid) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取最大值
    /// </summary>
    /// <returns></returns>
    public float GetMax() {
        return m_maxLiquid;
    }
}
