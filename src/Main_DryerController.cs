/*
 * Runs a touch-driven dryer tool. While a finger is down, each frame fills a UI slider, raises the
 * _AlphaScale of the liquid meshes in the mould, keeps the slider above the dryer on screen and
 * turns the dryer toward the world origin. Dragging slides the dryer over the ground plane.
 * OnEnable finds the slider and smoke and subscribes the EasyTouch handlers, and OnDisable and
 * OnDestroy unsubscribe them. Once the slider reaches 1, the sound and smoke stop, and then either
 * the dryer shrinks away and a tools reminder follows, or the done button is shown.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class Main_DryerController : MonoBehaviour
{
	[HideInInspector]
	public static int Direction_XZ = 2;
	[HideInInspector]
	public static int Direction_X = 3;

    private GameObject m_progress;
    private bool m_bProgress = false;
    private ParticleSystem m_smoke;
    private bool m_bCanSmoke = true;
	/// <summary>
	/// Drags move the dryer only when this equals Direction_XZ or Direction_X; any other value
	/// ignores them.
	/// </summary>
	private int m_direction = Direction_XZ;
    /// <summary>
    /// Scales drag pixels to world units: a 100-pixel drag moves 1 unit.
    /// </summary>
    private float m_speed = 0.01f;
    private bool m_bShowDone;
    private bool m_bSetToolsReminder = false;

    void OnEnable()
    {
		if (LevelManager._Inst.GetCurrentLevelInfo().strName == "MilkTea")
		{
		}

        m_progress = GameObject.Find("Canvas").transform.Find("DryerProgress").gameObject;
        // Resets the slider on each enable, so progress starts again from empty.
        m_progress.GetComponent<Slider>().value = 0;

        m_smoke = GameObject.Find("Smoke").GetComponent<ParticleSystem>();
        
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_Drag += OnDrag;
    }

    /// <summary>
    /// Removing a delegate that is not subscribed does nothing, so repeated calls are harmless.
    /// </summary>
    private void ReleaseTouch()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_Drag -= OnDrag;
    }

    private void OnDisable()
    {
        ReleaseTouch();
    }

    private void OnDestroy()
    {
        ReleaseTouch();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bProgress == true)
        {
            Vector2 localPoint;
			Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(transform.position), canvas.worldCamera, out localPoint);
            // Lifts the bar 300 canvas units above the dryer's projected screen position.
            localPoint.y += 300;
            m_progress.GetComponent<RectTransform>().anchoredPosition = localPoint;

            if (m_progress.GetComponent<Slider>().value >= 1)
            {
                G_SoundManager._Inst.StopSound("Dryer");
                // Stops later touches from turning the smoke back on.
                m_bCanSmoke = false;
                ParticleSystem.EmissionModule em = m_smoke.emission;
                em.enabled = false;

                // done
                if (Main_MouldController._inst.HasTools())
                {
                    // Touch handlers are released below, so OnTouchUp never clears m_bProgress and
                    // this block would otherwise repeat every frame; the flag runs it once.
                    if (m_bSetToolsReminder == false)
                    {
                        ReleaseTouch();

						transform.DOScale(0, 0.2f);
						m_progress.SetActive(false);

                        m_bSetToolsReminder = true;
                        DOTween.Sequence().SetDelay(1).AppendCallback(() => 
                        {
                            Main_MouldController._inst.SetToolsReminder();
                        });
                    }
                }
                else if (m_bShowDone == false)
                {
                    // Keeps SetDoneBtn from being called again on later frames.
                    m_bShowDone = true;
                    Main_GameManager._inst.SetDoneBtn();
                }
            }
            else
            {
                // The slider fills at 0.3 per second, so it is full after about 3.3 seconds.
                // Liquid gains half that rate, so alpha rises by about 0.5 over a full fill.
                float speed = Time.deltaTime * 0.3f;
                m_progress.GetComponent<Slider>().value += speed;
                DryLiquid(speed * 0.5f);
            }

			transform.LookAt(Vector3.zero);
        }
    }

    /// <summary>
    /// Walks each grandchild under Liquid of the mould's first child and adds val to _AlphaScale,
    /// capped at 1.
    /// </summary>
    private void DryLiquid(float val)
    {
        // only one liquid
        foreach (Transform t1 in GameObject.Find("Containers/Mould").transform.GetChild(0).Find("Liquid"))
        {
            foreach (Transform t2 in t1)
            {
                Material m = t2.GetComponent<MeshRenderer>().material;
                float _AlphaScale = m.GetFloat("_AlphaScale");
                _AlphaScale += val;
                if (_AlphaScale >= 1)
                {
                    _AlphaScale = 1;
                }
                
                m.SetFloat("_AlphaScale", _AlphaScale);
            }
        }
    }

	void OnTouchStart(Gesture g)
	{
        G_SoundManager._Inst.PlaySound("Dryer");
        m_progress.SetActive(true);
        m_bProgress = true;
        // After completion the smoke stays off even if touched again.
        if (m_bCanSmoke == true)
        {
            ParticleSystem.EmissionModule em = m_smoke.emission;
            em.enabled = true;
        }
    }

    void OnTouchUp(Gesture g)
    {
        m_bProgress = false;
        m_progress.SetActive(false);

        G_SoundManager._Inst.StopSound("Dryer");
        ParticleSystem.EmissionModule em = m_smoke.emission;
        em.enabled = false;
    }
    
	void OnDrag(Gesture g)
	{
        if (m_direction == Direction_XZ)
        {
            // Drag y maps to world z, so screen up moves the dryer away along z.
            transform.position += new Vector3(g.deltaPosition.x * m_speed, 0, g.deltaPosition.y * m_speed);
        }
        else if (m_direction == Direction_X)
        {
            transform.position += new Vector3(g.deltaPosition.x * m_speed, 0, 0);
        }
	}
}
