/*
 * Controls a draggable colour bottle that pours paint into the mould. On enable two child particle
 * systems are set up: the first is invisible, short-lived and reports entering the mould's liquid
 * colliders, the second is visible, lasts 60 s and lands on the ground. Holding a touch zooms the
 * camera in and starts pouring after one second, and dragging moves the bottle. Releasing zooms
 * out, stops pouring and lets the mould controller advance to the next liquid step or, once all
 * steps are done, shows the dryer button.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;

// 颜色瓶
public class Main_ColorBottleController : MonoBehaviour
{
    /// <summary>
    /// World units moved per unit of drag delta: a drag of 50 on x moves the bottle 0.5 along x.
    /// </summary>
    float m_speed = 0.01f;

    ParticleSystem m_particle;
    ParticleSystem m_particle2;


    /// <summary>
    /// Movement modes for SetDirection: Direction_XZ follows both drag axes on x and z, Direction_X
    /// only the horizontal one; any other value leaves the bottle in place while dragging.
    /// </summary>
    [HideInInspector]
    public static int Direction_XZ = 2;
    [HideInInspector]
    public static int Direction_X = 3;
    int m_direction = Direction_XZ;

    bool m_bPour;

    /// <summary>
    /// Each flag is false while its field-of-view tween runs, so repeated touches never start
    /// overlapping zooms of the same kind.
    /// </summary>
    private bool m_bCanExpend = true;
    private bool m_bCanShrink = true;

    bool m_bVibrate;
    void OnEnable()
    {
        m_particle = transform.GetChild(0).GetComponent<ParticleSystem>();
        m_particle2 = transform.GetChild(1).GetComponent<ParticleSystem>();

        // 2 颜料应该在陷阱上面
        m_particle2.GetComponent<Renderer>().sortingOrder = 2;

        // 牛奶冰茶类型 颜料判断
        if (LevelManager._Inst.GetCurrentLevelInfo().strName == "MilkTea")
        {
            // For MilkTea the second particle system found in the hierarchy draws below the
            // others, with an unlit colour shader and a tenth of its scale.
            var parts = this.transform.GetComponentsInChildren<ParticleSystem>();
            var mtRenderer = parts[1].GetComponent<Renderer>();
            mtRenderer.sortingOrder = 0;
            mtRenderer.material.shader = Shader.Find("Unlit/Color");
            parts[1].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }

        var main1 = m_particle.main;
        var startColor1 = main1.startColor.color;
        startColor1.a = 0;
        main1.startColor = startColor1;
        main1.startLifetime = 1.0f;
        var collision = m_particle.collision;
        collision.collidesWith = LayerMask.GetMask("Liquid");
        main1.simulationSpeed = 1.0f;

        var main2 = m_particle2.main;
        var startColor2 = main2.startColor.color;
        startColor2.a = 1;
        main2.startColor = startColor2;
        main2.startLifetime = 60.0f;
        var collision2 = m_particle2.collision;
        collision2.collidesWith = LayerMask.GetMask("Ground");
        main2.simulationSpeed = 1.0f;

        var emitter2 = m_particle2.trigger;
        emitter2.enabled = true;
        emitter2.radiusScale = 0.1f;

        var emitter = m_particle.trigger;
        emitter.enabled = true;
        emitter.inside = ParticleSystemOverlapAction.Ignore;
        emitter.enter = ParticleSystemOverlapAction.Callback;

        // Every collider under each layer of the mould's LiquidCollider is put on the Liquid layer
        // and given to both triggers at consecutive indices, in layer then child order.
        Transform tf_Colliders = GameObject.Find("Containers/Mould").transform.GetChild(0).Find("LiquidCollider");
        int index = 0;
        foreach (Transform tf_layer in tf_Colliders)
        {
            foreach (Transform tf in tf_layer)
            {
                tf.gameObject.layer = LayerMask.NameToLayer("Liquid");
                emitter2.SetCollider(index, tf.GetComponent<MeshCollider>());
                emitter.SetCollider(index, tf.GetComponent<MeshCollider>());
                index++;
            }
        }

        // Emission starts off; pouring begins only after a touch has been held.
        Pour(false);

        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_Drag += OnDrag;
    }

    private void ReleaseTouch()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_Drag -= OnDrag;
    }

    /// <summary>
    /// Both disable and destroy unsubscribe; removing a handler that is not subscribed has no
    /// effect.
    /// </summary>
    void OnDisable()
    {
        ReleaseTouch();
    }
    private void OnDestroy()
    {
        ReleaseTouch();
    }
    public void Pour(bool bPour)
    {
        var emission = m_particle.emission;
        emission.enabled = bPour;
        m_bPour = bPour;
        m_bVibrate = bPour;

        var emission2 = m_particle2.emission;
        emission2.enabled = bPour;
    }

    bool m_bCount;
    bool m_bGuide;
    float m_fCounter;
    float m_fGuideCounter;

    // Update is called once per frame
    void Update()
    {
        if (m_bCount)
        {
            // Hold timer: one second after a touch starts, pouring and its sound begin; a release
            // before then cancels it.
            m_fCounter += Time.deltaTime;
            if (m_fCounter >= 1)
            {
                m_bCount = false;
                Pour(true);
                G_SoundManager._Inst.PlaySound("Color");
            }
        }

        // Vibrates on every frame while pouring.
        if (m_bVibrate)
        {
            G_SoundManager._Inst.Vibrate();
        }

        if (m_bGuide)
        {
            // While the touch is held, every 3 s the guide moves to the mould's current guide
            // object, if there is one; ClearGuideCounter restarts this wait.
            m_fGuideCounter += Time.deltaTime;
            if (m_fGuideCounter>=3)
            {
                Transform tf = Main_MouldController._inst.GetGuideObj();
                if (tf)
                {
                    Main_GameManager._inst.SetGuide(tf.position);
                }

                m_fGuideCounter = 0f;
            }
        }
    }

    public void ClearGuideCounter()
    {
        m_fGuideCounter = 0f;
    }

    void OnTouchStart(Gesture g)
    {
        m_bCount = true;
        m_fCounter = 0;

        m_bGuide = true;
        m_fGuideCounter = 0;

        if (m_bCanExpend)
        {
            m_bCanExpend = false;
            Camera.main.DOFieldOfView(55f, 1).OnComplete(()=>m_bCanExpend=true);
        }
    }

    void OnTouchUp(Gesture g)
    {
        if (m_bCanShrink)
        {
            m_bCanShrink = false;
            Camera.main.DOFieldOfView(60f, 1).OnComplete(()=>m_bCanShrink=true);
        }
        m_bCount = false;

        m_bGuide = false;


        Pour(false);
        G_SoundManager._Inst.StopSound("Color");

        // Runs on every release, even one too short to have poured.
        if (Main_MouldController._inst.CanSetLiquidNextStep())
        {
            if (!Main_MouldController._inst.IsLiquidStepFinished())
            {
                Main_MouldController._inst.SetLiquidStep(Main_MouldController._inst.GetCurrentLiquidStep() + 1);
            }
            else
            {
                Main_GameManager._inst.SetDryerBtn();
            }
        }

        // Ripple objects left by this pour are removed.
        Main_GameManager._inst.ClearChildren(GameObject.Find("Containers/Ripple").transform);
    }

    public bool IsPour()
    {
        return m_bPour;
    }

    public void SetDirection(int iDirection)
    {
        m_direction = iDirection;
    }

    void OnDrag(Gesture g)
    {
        // AllowedTouch returns true for every gesture, so each drag moves the bottle.
        if (AllowedTouch(g))
        {
            if (m_direction == Direction_XZ)
            {
                this.transform.position +=
                new Vector3(g.deltaPosition.x * m_speed, 0, g.deltaPosition.y * m_speed);
            }
            else if (m_direction == Direction_X)
            {
                this.transform.position +=
                new Vector3(g.deltaPosition.x * m_speed, 0, 0);
            }
        }

    }
    private bool AllowedTouch(Gesture gesture)
    {
        return true;
    }
}
