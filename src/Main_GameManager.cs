/*
 * Runs one painting level from start to finish. StartLevel reads the current level's data from
 * LevelManager, then builds the walls, the mould, the color buttons and the reference model, and
 * moves the camera. Each color pick calls SetBottle, which swaps the bottle held over the mould;
 * m_bCanClick blocks input until the bottle's grow tween ends. ShowScore then bakes the mould's
 * liquid into a product, scores it against Main_MouldController's reference colors and saves it. A
 * chain of delayed calls follows: ShowLove, then StopShowLove, which shows coin rewards sized by
 * m_iPraise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Main_GameManager : MonoBehaviour
{
    public static int retryCount = 6;
    /// <summary>
    /// Counts first-time level starts (replays excluded) to pace full-screen ads; StartLevel resets
    /// it to zero when an ad is shown.
    /// </summary>
    public static int playCount = 0;

    /// <summary>
    /// The bottle now shown over the mould, named after its color so a repeat pick can be detected.
    /// </summary>
    GameObject m_currentColorBottle;

	public Comm_Color m_colorManager;
	/// <summary>
	/// Assigned in Awake so other scripts can reach the manager before any Start method runs.
	/// </summary>
	public static Main_GameManager _inst;

	/// <summary>
	/// Cleared when a bottle swap begins and set again when the new bottle's scale tween completes.
	/// </summary>
	private bool m_bCanClick = true;
	/// <summary>
	/// Guards SetGuide so only one hand animation runs at a time.
	/// </summary>
	public bool m_bCanHand = true;

    /// <summary>
    /// Praise score from 0 to 100, the average of the color and model scores; it sets the
    /// heart-effect duration and the coin rewards.
    /// </summary>
    public int m_iPraise;

	private Transform m_tfRipple;
	private Transform m_hand;

	void Awake()
	{
		_inst = this;
	}

	void Start()
	{
		SetCoins();

		// Created here rather than in Awake, so StartLevel can only build a level after Start has
		// run, because the wall and bottle colors read this manager.
		m_colorManager = new Comm_Color ();

	}

	/// <summary>
	/// Keeps the first object named G_SoundManager that the scene search returns and destroys every
	/// later one, so at most one survives.
	/// </summary>
	void EnsureOnlySoundMg()
	{
		bool bOff = true;
		GameObject[] objs = FindObjectsOfType<GameObject>();
		for( int i = 0; i < objs.Length; i ++ )
		{
			if( objs[i].name == "G_SoundManager" )
			{
				if( bOff == true )
				{
					bOff = false;
				}
				else
				{
					Destroy( objs[i] );
				}
			}
		}

	}

	/// <summary>
	/// Writes the saved coin total into both the main coin label and the store's coin label.
	/// </summary>
	public void SetCoins()
	{
		GameObject.Find( "Canvas/Coin/Text" ).GetComponent<Text>().text = "" + Index_UIManager._inst.m_player.coins;
		GameObject.Find( "Canvas/Panel_Store/Coin/Text" ).GetComponent<Text>().text = "" + Index_UIManager._inst.m_player.coins;
	}

	/// <summary>
	/// Each start runs these steps in order: count the play, preload ads, maybe show one, reset
	/// progress, load level data and build the scene. The mould must exist before any bottle is
	/// placed, because SetBottle measures the mould's height.
	/// </summary>
	public void StartLevel( int index )
	{
        // A replay does not count toward the ad pacing.
        if(!Main_UIManager._inst.m_bReplay)
        {
            playCount ++;
        }

        Pangolin._inst.LoadExpressRewardAd();
        Pangolin._inst.LoadExpressFullScreenVideoAd();

        // A full-screen ad is shown only from level index 10 on, and only after at least five
        // counted plays. For example, a fifth new play at index 12 shows the ad and resets the
        // count.
        if(index >= 10 && playCount >= 5)
        {
            Pangolin._inst.ShowExpressFullScreenVideoAd();
            playCount = 0;
        }

		GameObject.Find( "Canvas/Progress" ).GetComponent<Slider>().value = 0;

		// An index past the last level falls back to the one before it.
		if( LevelManager._Inst.SetLevelIndex( index ) == false )
		{
			LevelManager._Inst.SetLevelIndex( index - 1 );
		}
		LevelBean levelInfo = LevelManager._Inst.GetCurrentLevelInfo();
		SetWallBg( levelInfo );
		SetMainMould( levelInfo );
		SetColorBtns( levelInfo );
		SetRefModel( levelInfo );
		SetCamera( levelInfo );
	}

	/// <summary>
	/// Tweens the camera over 2 seconds to one of three fixed poses. Any other cameraPosType leaves
	/// the camera where it is.
	/// </summary>
	private void SetCamera( LevelBean levelInfo )
	{
		if( levelInfo.cameraPosType == LevelBean.Default )
		{
			Camera.main.transform.DOMove( new Vector3( 0, 15.73f, -12.73f ), 2 );
			Camera.main.transform.DORotate( new Vector3( 48, 0, 0 ), 2 );
		}
		else if( levelInfo.cameraPosType == LevelBean.Top )
		{
			Camera.main.transform.DOMove( new Vector3( 0, 19, -0.8f ), 2 );
			Camera.main.transform.DORotate( new Vector3( 86, 0, 0 ), 2 );
		}
		else if( levelInfo.cameraPosType == LevelBean.Front )
		{
			Camera.main.transform.DOMove( new Vector3( 0, 6.17f, -23.2f ), 2 );
			Camera.main.transform.DORotate( new Vector3( 0, 0, 0 ), 2 );
		}
	}

	private void SetWallBg( LevelBean levelInfo )
	{
		GameObject goWallBack = GameObject.Find( "BgWall/WallBack" );
		GameObject goWallBottom = GameObject.Find( "BgWall/WallBottom" );
		goWallBack.GetComponent<MeshRenderer>().material.color = m_colorManager.GetColor( levelInfo.strBack );
		goWallBottom.GetComponent<MeshRenderer>().material.color = m_colorManager.GetColor( levelInfo.strBottom );
	}

	/// <summary>
	/// Loads the mould prefab "Mould_&lt;level name&gt;" and spawns it above its height, then lets
	/// physics drop it. Its return value is not used by StartLevel.
	/// </summary>
	private Transform SetMainMould( LevelBean levelInfo )
	{
		GameObject goMouldPos = GameObject.Find( "Containers/Mould" );
		string strMouldName = "Mould_" + levelInfo.strName;
		GameObject goMould = Instantiate( Resources.Load<GameObject>( "Model/Mould/" + strMouldName ), goMouldPos.transform );
		Bounds b = goMould.GetComponent<MeshRenderer>().bounds;
		float meshH = b.size.y;
		goMould.name = strMouldName;
        float zOffset = 0;
        if(levelInfo.strName == "MilkTea")
        {
            zOffset = -2.5f;
        }
        // The spawn height is the mesh height plus 2, so the mould starts fully above the floor.
        // The MilkTea mould alone is moved 2.5 units toward the camera on z.
        goMould.transform.position = new Vector3( 0, meshH + 2, zOffset );
		// A downward speed of 50 makes the mould land quickly rather than fall slowly from rest.
		goMould.GetComponent<Rigidbody>().velocity = Vector3.down * 50;
		// Walks Liquid, then each layer, then each liquid mesh, and sets the shader's _Value just
		// below zero so every cell starts empty.
		foreach( Transform tfLayer in goMould.transform.Find("Liquid") )
		{
			foreach( Transform tfLiquid in tfLayer )
			{
				tfLiquid.GetComponent<MeshRenderer>().material.SetFloat( "_Value", -0.01f );
			}
		}
		return goMould.transform;
	}

	/// <summary>
	/// Shows a turnable 3D copy of the target product inside the UI. It is scaled by 30 to fit the
	/// canvas and tilted 45 degrees.
	/// </summary>
	private void SetRefModel( LevelBean levelInfo )
	{
		GameObject goPos = GameObject.Find( "Canvas/Reference/Pos" );
		string strModelName = "Ref_" + levelInfo.strName;
		GameObject goModel = Instantiate( Resources.Load<GameObject>( "Model/Ref/" + strModelName ), goPos.transform );
		goModel.name = strModelName;
		goModel.layer = LayerMask.NameToLayer( "UI" );
		goModel.AddComponent<Comm_DragSelfRound>();
		float f = 30;
		goModel.transform.localScale = new Vector3( f, f, f );
		goModel.transform.localEulerAngles += new Vector3( -45, 0, 0 );
		// Only the root and its direct children are moved to the UI layer. Deeper children keep
		// their layer, unlike with SetToLayer.
		foreach( Transform t in goModel.transform )
		{
			t.gameObject.layer = LayerMask.NameToLayer( "UI" );
		}
	}

	/// <summary>
	/// Mini colors are placed first, then normal colors, and one running count decides each
	/// button's row. With exactly five colors, the first two go on top and three go on the bottom.
	/// Otherwise the first four go on top. For example, 3 mini and 4 normal colors give 4 on top (3
	/// mini, 1 normal) and 3 on the bottom.
	/// </summary>
	private void SetColorBtns( LevelBean levelInfo )
	{
		GameObject goColorPosTop = GameObject.Find( "Canvas/Color/Top" );
		GameObject goColorPosBottom = GameObject.Find( "Canvas/Color/Bottom" );
		bool bOneLine = false;
		if( levelInfo.listMini.Count + levelInfo.listNormal.Count == 5 )
		{
			bOneLine = true;
		}
		int iCurrentCount = 0;
		for( int i = 0; i< levelInfo.listMini.Count; i ++ )
		{
			iCurrentCount ++;
			GameObject goPrefabs = Resources.Load<GameObject>( "ColorButton/Item" );
			GameObject goColorBtn = null;
			if( bOneLine == true )
			{
				if( iCurrentCount > 2 )
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosBottom.transform );
				}
				else
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosTop.transform );
				}
			}
			else
			{
				if( iCurrentCount > 4 )
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosBottom.transform );
				}
				else
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosTop.transform );
				}
			}
			// The button's name is its color key. ChoosedColor and the click handler rely on this
			// name to identify the color.
			goColorBtn.name = levelInfo.listMini[i];
			Sprite sp = Resources.Load<Sprite>( "ColorButton/" + levelInfo.listMini[i] );
			goColorBtn.GetComponent<Image>().overrideSprite = sp;
			// Child 0 is the highlight that ChoosedColor turns on for the picked color, so every
			// button starts unhighlighted.
			goColorBtn.transform.GetChild(0).gameObject.SetActive( false );
		}
		for( int i = 0; i < levelInfo.listNormal.Count; i ++ )
		{
			iCurrentCount ++;
			GameObject goPrefabs = Resources.Load<GameObject>( "ColorButton/Item" );
			GameObject goColorBtn = null;
			if( bOneLine == true )
			{
				if( iCurrentCount > 2 )
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosBottom.transform );
				}
				else
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosTop.transform );
				}
			}
			else
			{
				if( iCurrentCount > 4 )
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosBottom.transform );
				}
				else
				{
					goColorBtn = Instantiate( goPrefabs, goColorPosTop.transform );
				}
			}
			goColorBtn.name = levelInfo.listNormal[i];
			Sprite sp = Resources.Load<Sprite>( "ColorButton/" + levelInfo.listNormal[i] );
			goColorBtn.GetComponent<Image>().overrideSprite = sp;
			goColorBtn.transform.GetChild(0).gameObject.SetActive( false );
		}

		AddProcess_Color();

	}

	/// <summary>
	/// Wires a click handler to every Button under both rows. It must run after the buttons are
	/// created, because it only sees buttons that exist when it is called.
	/// </summary>
	private void AddProcess_Color()
	{
		GameObject goColorPosTop = GameObject.Find( "Canvas/Color/Top" );
		GameObject goColorPosBottom = GameObject.Find( "Canvas/Color/Bottom" );
		Button[] btsTop = goColorPosTop.GetComponentsInChildren<Button>();
		for( int i = 0; i < btsTop.Length; i ++ )
		{
			// Copying the transform into a variable declared inside the loop gives each lambda its
			// own button. The shared index i would not do that.
			Transform tf = btsTop[i].transform;
			btsTop[i].onClick.AddListener(() =>{
				Main_UIManager._inst.ProcessEvent_Color( tf );
			});
		}
		Button[] btsBottom = goColorPosBottom.GetComponentsInChildren<Button>();
		for( int i = 0; i < btsBottom.Length; i ++ )
		{
			Transform tf = btsBottom[i].transform;
			btsBottom[i].onClick.AddListener(() =>{
				Main_UIManager._inst.ProcessEvent_Color( tf );
			});
		}
	}

	/// <summary>
	/// Turns on the highlight for the button named strColor and turns it off for all others. An
	/// unknown name clears every highlight.
	/// </summary>
	public void ChoosedColor( string strColor )
	{
		GameObject goColorPosTop = GameObject.Find( "Canvas/Color/Top" );
		GameObject goColorPosBottom = GameObject.Find( "Canvas/Color/Bottom" );
		foreach( Transform tf in goColorPosTop.transform )
		{
			if( tf.name == strColor )
			{
				tf.GetChild( 0 ).gameObject.SetActive( true );
			}
			else
			{
				tf.GetChild( 0 ).gameObject.SetActive( false );
			}
		}
		foreach( Transform tf in goColorPosBottom.transform )
		{
			if( tf.name == strColor )
			{
				tf.GetChild( 0 ).gameObject.SetActive( true );
			}
			else
			{
				tf.GetChild( 0 ).gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Returns the bottle for strColor. If the same color is picked again, the current bottle
	/// shakes and is returned, and clicks are re-enabled at once. Otherwise the old bottle is
	/// destroyed and a new one is created.
	/// </summary>
	public GameObject SetBottle( string strColor )
	{
        m_bCanClick = false;
		if( m_currentColorBottle && m_currentColorBottle.name == strColor )
		{
            m_bCanClick = true;
			m_currentColorBottle.transform.DOShakePosition( 1, 1, 10, 90, false, true );
			return m_currentColorBottle;
		}

		if( m_currentColorBottle )
		{
			Destroy( m_currentColorBottle.gameObject );
		}

		Vector3 vtTargetPos = Vector3.zero;
		GameObject goMould = GameObject.Find( "Containers/Mould" ).transform.GetChild(0).gameObject;
		// The bottle hovers 1 unit above the top of the mould. That top is the mould's y position
		// plus its controller's height, and the bottle sits at x = 2.
		float fMouldHeight = goMould.transform.position.y + goMould.GetComponent<Main_MouldController>().GetH() + 1;
		vtTargetPos = new Vector3( 2, fMouldHeight, 0 );

		m_currentColorBottle = CreateNewColorBottle( strColor, vtTargetPos );

		return m_currentColorBottle;
	}

	/// <summary>
	/// Instantiates a Resources prefab under the object found at strParentPath. The copy is named
	/// after the last path segment, so "A/B/Toothpick" yields "Toothpick", and it is placed at the
	/// world origin.
	/// </summary>
	private GameObject CreatePrefab( string strPrefabsPath, string strParentPath )
	{
		GameObject goPrefabs = Resources.Load<GameObject>( strPrefabsPath );
		GameObject goParent = GameObject.Find( strParentPath );
		GameObject goCreate = Instantiate( goPrefabs, goParent.transform );
		string[] strfs = strPrefabsPath.Split( new char[]{ '/' } );
		goCreate.name = strfs[ strfs.Length - 1 ];
		goCreate.transform.position = Vector3.zero;
		return goCreate;
	}

	private void SetTexture( GameObject obj, string strPath )
	{
		Texture t = Resources.Load<Texture>( strPath );
		obj.GetComponent<MeshRenderer>().material.mainTexture = t;
	}

	/// <summary>
	/// Finds an existing bottle named strColor under the container and moves it to the current
	/// bottle's position. Its scale tween re-enables clicks. A bottle must already be current, and
	/// null is returned if no name matches.
	/// </summary>
	private GameObject ResumePrevColorBottle( string strColor )
	{
		GameObject goContainer = GameObject.Find( "Containers/ColorBottle" );
		for( int i = 0; i < goContainer.transform.childCount; i ++ )
		{
			if( strColor == goContainer.transform.GetChild(i).name )
			{
				goContainer.transform.GetChild(i).position = m_currentColorBottle.transform.position;
                goContainer.transform.GetChild(i).DOScale( 1.3f, 0.5f ).OnComplete( ()=>{
                    m_bCanClick = true;
                });
                m_currentColorBottle = goContainer.transform.GetChild( i ).gameObject;
				return m_currentColorBottle;
			}
		}
		return null;
	}

	/// <summary>
	/// Mini colors always use the Toothpick prefab. Other colors use the player's chosen bottle.
	/// </summary>
	private GameObject CreateNewColorBottle( string strColor, Vector3 vtPos )
	{
        string strBottlePrefabsName = Index_UIManager._inst.m_player.strBottle;
        bool bMini = false;
        if( LevelManager._Inst.IsMini( strColor ) )
        {
            bMini = true;
            strBottlePrefabsName = "Toothpick";
        }

        GameObject goColorBottle = CreatePrefab( "Model/ColorBottle/NormalBottle/" + strBottlePrefabsName, "Containers/ColorBottle" );
        
        // The texture path is "Texture/Mini/mini_<color>" for mini colors. It is
        // "Texture/<bottle>/<color>" for the two bottle styles named below, and "Texture/<color>"
        // for every other case.
        string strPrePath = "Texture/";
        if( bMini == true )
        {
            strPrePath += "Mini/mini_";
        }
        else if(Index_UIManager._inst.m_player.strBottle == "balsam_bottle_16" || Index_UIManager._inst.m_player.strBottle == "balsam_bottle_18")
        {
            strPrePath = strPrePath + Index_UIManager._inst.m_player.strBottle + "/";
        }

        SetTexture( goColorBottle, strPrePath + strColor );
		goColorBottle.transform.localEulerAngles = new Vector3( 18, -125, 0 );
        if( strBottlePrefabsName == "Toothpick" )
        {
            // The toothpick is also rolled 90 degrees on z, on top of the shared tilt.
            goColorBottle.transform.localEulerAngles = new Vector3( 18, -125, 90 );
        }
		goColorBottle.transform.position = vtPos;
		goColorBottle.name = strColor;

		// Child 0's particles take the color with zero alpha. Child 1's particles take it at full
		// strength.
		ParticleSystem.MainModule mainM = goColorBottle.transform.GetChild(0).GetComponent<ParticleSystem>().main;
		Color co = m_colorManager.GetColor( strColor );
		co.a = 0;
		mainM.startColor = co;

		ParticleSystem.MainModule mainH = goColorBottle.transform.GetChild(1).GetComponent<ParticleSystem>().main;
		mainH.startColor = m_colorManager.GetColor( strColor );
		// On the MilkTea level, child 1's renderer material is tinted too, with alpha forced to 1.
		if( "MilkTea" == LevelManager._Inst.GetCurrentLevelInfo().strName )
		{
			Renderer re = goColorBottle.transform.GetChild(1).GetComponent<Renderer>();
			co.a = 1;
			re.material.SetColor( "_Color", co );
		}

		// The bottle grows from zero to 1.3 over half a second, and only then are clicks allowed
		// again.
		goColorBottle.transform.localScale = Vector3.zero;
		goColorBottle.transform.DOScale( 1.3f, 0.5f ).OnComplete( ()=>{
			m_bCanClick = true;
		});

		return goColorBottle;
	}

	/// <summary>
	/// Transform.Find is used under Canvas because GameObject.Find does not return inactive
	/// objects. The shake plays only when the button is first shown.
	/// </summary>
	public void SetDryerBtn()
	{
		GameObject goDryerBtn = GameObject.Find( "Canvas" ).transform.Find( "Dryer" ).gameObject;
		if( goDryerBtn.activeSelf == false )
		{
			goDryerBtn.SetActive( true );
			goDryerBtn.transform.DOShakeScale( 0.5f, 1, 10, 90, true );
		}
	}

	/// <summary>
	/// Same as SetDryerBtn, but for the Done button.
	/// </summary>
	public void SetDoneBtn()
	{
		GameObject goDoneBtn = GameObject.Find( "Canvas" ).transform.Find( "Done" ).gameObject;
		if( goDoneBtn.activeSelf == false )
		{
			goDoneBtn.SetActive( true );
			goDoneBtn.transform.DOShakeScale( 0.5f, 1, 10, 90, true );
		}
	}

	public bool CanClick()
	{
        return m_bCanClick;
	}

	/// <summary>
	/// Places the dryer 4 units above the top of the mould, at x = 2 and z = -2, then shrinks each
	/// bottle over 0.4 seconds.
	/// </summary>
	public void SetDryer()
	{
		GameObject goDryerOri = Resources.Load<GameObject>( "Model/Tools/Dryer" );
		GameObject goDryer = Instantiate( goDryerOri, GameObject.Find( "Containers" ).transform );
		goDryer.transform.localScale = Vector3.zero;
		goDryer.transform.DOScale( 1, 0.5f );
		goDryer.name = "Dryer";
		float fH = Main_MouldController._inst.transform.position.y + Main_MouldController._inst.GetH() + 4;
		goDryer.transform.position = new Vector3( 2, fH, -2 );
		goDryer.transform.localEulerAngles = new Vector3( 52, -82, 3 );

		GameObject goCp = GameObject.Find( "Containers/ColorBottle" );
		foreach( Transform tf in goCp.transform )
		{
			tf.DOScale( 0, 0.4f ).OnComplete( () => {
				// The first shrink to finish destroys the whole ColorBottle container, bottles
				// included. After that, the "Containers/ColorBottle" path no longer resolves.
				Destroy( goCp );
			});
		}
	}

	/// <summary>
	/// Only false does anything: it hides every highlight. The argument is returned unchanged
	/// either way.
	/// </summary>
	public bool ActiveColorBtns( bool bActive )
	{
        if( bActive == false )
        {
            GameObject goPosTop = GameObject.Find( "Canvas/Color/Top" );
            GameObject goPosBottom = GameObject.Find( "Canvas/Color/Bottom" );
            foreach( Transform tf in goPosTop.transform )
            {
                tf.GetChild(0).gameObject.SetActive( false );
            }
            foreach( Transform tf in goPosBottom.transform )
            {
                tf.GetChild(0).gameObject.SetActive( false );
            }
        }
		return bActive;
	}

    /// <summary>
    /// Both scores are percentages: how many liquid colors match, and how close each fill is to
    /// full.
    /// </summary>
    private struct Correlation
    {
        public int colorCorrelation;
        public int modelCorrelation;
    }

	/// <summary>
	/// Visits the liquid meshes in hierarchy order and compares the n-th one with the n-th entry of
	/// m_listColorRef. The reference list therefore needs at least one entry per mesh and the same
	/// ordering.
	/// </summary>
	private Correlation CalcCorrelation( Transform tfSelf )
	{
        Transform tfSelfLiquid = tfSelf.Find( "Liquid" );

        Correlation cor;
		List<Color> refs = Main_MouldController._inst.m_listColorRef;

        //Color
        int iCorrelationColorCount = 0;
        float fHeightCompare = 0;
        int iIndex = 0;
        foreach( Transform tfRow in tfSelfLiquid )
        {
            foreach( Transform tfLiquid in tfRow )
            {
                Color col = tfLiquid.GetComponent<MeshRenderer>().material.color;
                // Each RGB channel is rounded to 0 or 1 with zero decimals, so only near-primary
                // colors decide a match. Alpha is not rounded before the compare.
                col.r = (float)System.Math.Round( col.r, 0 );
                col.g = (float)System.Math.Round( col.g, 0 );
                col.b = (float)System.Math.Round( col.b, 0 );
                Color co = refs[ iIndex ];
                co.r = (float)System.Math.Round( refs[iIndex].r, 0 );
                co.g = (float)System.Math.Round( refs[ iIndex ].g, 0 );
                co.b = (float)System.Math.Round( refs[ iIndex ].b, 0 );
                if( col != co )
                {
                    iCorrelationColorCount ++;
                }

                // Called after MakeProduct sets each y scale to its normalized fill, so a scale of
                // 1 means filled to the maximum. The distance from 1 adds up as error.
                fHeightCompare += System.Math.Abs(tfLiquid.localScale.y - 1.0f);
                iIndex ++;
            }
        }

        int iColorCorrelation = refs.Count - iCorrelationColorCount;
        // Example: 8 references with 2 mismatches gives 6/8, so the color score is 75.
        cor.colorCorrelation = (int)(((float)iColorCorrelation / refs.Count) * 100);

        //Model
        int iModelCorrelation = (int)( (1.0f - fHeightCompare / refs.Count ) * 100 );
        cor.modelCorrelation = iModelCorrelation;

		return cor;
	}

    /// <summary>
    /// Hides the level UI, then plays the victory sound and builds the finished product.
    /// </summary>
    public void ShowScore()
    {
        Main_UIManager._inst.HideUIForProduct( true );
        AniProduct();
    }

	/// <summary>
	/// Pays 10 coins per star and saves the player right away.
	/// </summary>
	public void AddCoins( int iStarCount )
	{
		int iCoins = iStarCount * 10;
		Index_UIManager._inst.m_player.coins += iCoins;
		Acv_SaveManager.SavePlayer( Index_UIManager._inst.m_player );
	}

    /// <summary>
    /// Sets the layer on tf and, recursively, on all of its descendants.
    /// </summary>
    private void SetToLayer( Transform tf ,string strLayer )
    {
        tf.gameObject.layer = LayerMask.NameToLayer( strLayer );
        foreach( Transform stf in tf )
        {
            if( stf.childCount != 0 )
            {
                SetToLayer( stf, strLayer );
            }
            stf.gameObject.layer = LayerMask.NameToLayer( strLayer );
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the children can be destroyed while the
    /// loop walks over them.
    /// </summary>
    public void ClearChildren( Transform obj )
    {
        foreach( Transform tf in obj )
        {
            Destroy( tf.gameObject );
        }
    }

    private void AniProduct()
    {
        G_SoundManager._Inst.PlaySound( "Victory" );

        MakeProduct();
    }

    private Transform MakeProduct()
    {
        // The mould instance is the first child of Containers/Mould. Its name "Mould_<level>"
        // gives the level name as the part after the first underscore.
        Transform tfMould = GameObject.Find( "Containers/Mould" ).transform.GetChild(0);
        Transform tfMouldLiquid = tfMould.Find( "Liquid" );
        Transform tfMouldTool = tfMould.Find( "Tools" );

        string strMouldName = tfMould.name.Split( new char[]{ '_' } )[1];
        Acv_Product ps = new Acv_Product();
        ps.strName = strMouldName;

        foreach( Transform tfRow in tfMouldLiquid )
        {
            Acv_Layer layer = new Acv_Layer();
            foreach( Transform tf in tfRow )
            {
                MeshRenderer mr = tf.GetComponent<MeshRenderer>();
                Material mat = mr.material;
                Color ColColor = mat.GetColor( "_Color" );
                // _Value is the liquid's fill in shader units. Dividing by the matching collider's
                // maximum turns it into a 0 to 1 fraction. For example, 1.5 over a max of 3 gives
                // a y scale of 0.5.
                float value = mat.GetFloat( "_Value" );
                float fMax = tfMould.Find( "LiquidCollider/Layer/" + tf.name ).GetComponent<Main_Liquid>().GetMax();
                value =  value / fMax;
                // The liquid's material is swapped for the level's product material, and the color
                // read beforehand is put back on it.
                mr.material = Resources.Load<Material>( "Materials/" + strMouldName + "/" + tf.name );
                mr.material.color = ColColor;
                Vector3 scale = tf.localScale;
                tf.localScale = new Vector3( scale.x, value, scale.z );

                //save liquid
                Acv_Liquid liquid = new Acv_Liquid();
                liquid.strName = tf.name;
                // Colors are stored rounded to 3 decimals along with the normalized fill, one
                // entry per liquid, grouped by row.
                liquid.r = System.Math.Round( ColColor.r, 3 );
                liquid.g = System.Math.Round( ColColor.g, 3 );
                liquid.b = System.Math.Round( ColColor.b, 3 );
                liquid.scaleY = value;

                layer.listLiquid.Add( liquid );
            }
            ps.listLayer.Add( layer );
        }

        //计算正确率
        Correlation cor = CalcCorrelation( tfMould );
        ps.modelCorrelation = cor.modelCorrelation;
        ps.colorCorrelation = cor.colorCorrelation;

        //计算评价值
        float fStarCount = ( cor.colorCorrelation + cor.modelCorrelation ) / 200.0f;
        m_iPraise = (int)(fStarCount * 100);

        ps.bPass = false;

        // Each save overwrites the file named after the level, "<level>.lv".
        Acv_SaveManager.Save( ps.strName + ".lv", ps );

        Transform prefab = Resources.Load<Transform>( "Model/Ref/Ref_" + strMouldName );
        // A copy of the reference model becomes the new parent of the liquid and tools. Its own
        // mesh is hidden below, so only the painted liquid is seen.
        Transform tfNewParent = Instantiate( prefab, GameObject.Find( "Containers/MainProduct" ).transform );
        if( strMouldName == "MilkTea" )
        {
            tfNewParent.localEulerAngles = Vector3.zero;
        }
        else
        {
            tfNewParent.localEulerAngles = new Vector3( 180, 180, 0 );
        }
        // The product is lifted by half its mesh height above the liquid's position.
        float fMeshH = tfNewParent.GetComponent<MeshRenderer>().bounds.size.y * 0.5f;
        tfNewParent.position = tfMouldLiquid.position;
        tfNewParent.position += new Vector3( 0, fMeshH, 0 );

        tfMouldLiquid.SetParent( tfNewParent );
        tfMouldLiquid.position = Vector3.zero;
        if( tfMouldTool )
        {
            tfMouldTool.SetParent( tfNewParent );
        }

        // The dust rides on a separate empty object that climbs 20 units over 2 seconds. That
        // object is destroyed when the 4-second spiral ends.
        GameObject goFollowParent = new GameObject( "FollowParent" );
        Transform tfFollowParent = goFollowParent.transform;
        tfFollowParent.position = tfNewParent.position;
        Transform tfDust = Instantiate( Resources.Load<Transform>( "Prefabs/Dust" ), tfFollowParent );
		tfDust.position = Vector3.zero;
        tfNewParent.GetComponent<MeshRenderer>().enabled = false;
        Vector3 vtCenter = new Vector3( 0, 18.4f, 0 );
        Camera.main.transform.DOMove( new Vector3( 0, 15.73f, -14.2f ), 1.0f );
        Camera.main.transform.DORotate( new Vector3( -3.756f, 0, 0 ), 1.0f );
        tfNewParent.DOScale( 0.8f, 1.0f );
        // When the product reaches the center, fireworks and sparkles spawn there, and the heart
        // effect starts 2 seconds later.
        tfNewParent.DOMove( vtCenter, 1.0f).OnComplete( ()=>{
			Transform tfFire = Instantiate( Resources.Load<Transform>( "Prefabs/RibbonFirework" ), GameObject.Find( "Containers" ).transform );
            tfFire.name = "RibbonFirwork";
            tfFire.position = tfNewParent.position;
            Transform tfShiningStar = Instantiate( Resources.Load<Transform>( "Prefabs/ShiningStar" ), tfNewParent.parent );
            tfShiningStar.position = tfNewParent.position;
            G_SoundManager._Inst.PlaySound( "Firework" );

            Invoke( "ShowLove", 2f );

            tfNewParent.gameObject.AddComponent<Comm_Shake>();
        });
        if( strMouldName == "Cactus" || strMouldName == "MilkTea" )
        {
            tfNewParent.DORotate( new Vector3( 0, 0, 0 ), 1.0f );
        }
        else
        {
            tfNewParent.DORotate( new Vector3( 245, 180, 180 ), 1.0f );
        }

        tfFollowParent.DOMove( vtCenter + new Vector3( 0, 20, 0 ), 2 );
        tfDust.DOSpiral( 4, Vector3.up ).OnComplete( () => {
            Destroy( tfFollowParent.gameObject );
        });
        return tfNewParent;
    }

    /// <summary>
    /// The heart effect lasts m_iPraise / 30 whole seconds, so a praise of 85 gives 2 seconds and a
    /// praise under 30 gives none.
    /// </summary>
    private void ShowLove()
    {
        Transform tfLove = Instantiate( Resources.Load<Transform>( "Prefabs/Love" ), GameObject.Find( "Containers" ).transform );
        tfLove.name = "Love";
        tfLove.position = new Vector3( 0, 16, -3 );

        int iPraise = m_iPraise / 30;
        Invoke( "StopShowLove", iPraise );
    }
    /// <summary>
    /// Runs only if the heart effect still exists. It stops new particles and shows the level
    /// buttons. With a praise of 85, Next shows (85 / 30) * 10 = 20 coins and Again shows 60.
    /// </summary>
    private void StopShowLove()
    {
        GameObject goLove = GameObject.Find( "Containers/Love" );
        if( goLove )
        {
            ParticleSystem.EmissionModule ptEmission = goLove.GetComponent<ParticleSystem>().emission;
            ptEmission.enabled = false;
            GameObject goBtns = GameObject.Find( "Canvas" ).transform.Find( "LvBtns" ).gameObject;
            goBtns.SetActive( true );
            int iCoinCount = ( _inst.m_iPraise / 30 ) * 10;
            goBtns.transform.Find( "BtnNext" ).Find( "Text" ).GetComponent<Text>().text = "" + iCoinCount;
            goBtns.transform.Find( "BtnAgain" ).Find( "Text" ).GetComponent<Text>().text = "" + iCoinCount * 3;
        }
    }

    /// <summary>
    /// Spawns iCount coin images that each fade in over a random 0.2 to 0.6 seconds and then fly to
    /// the coin icon. With zero coins nothing runs, so StartNext is never called.
    /// </summary>
    public void AniCoins( int iCount )
    {
		Transform tfTarget = GameObject.Find( "Canvas/Coin/Icon" ).transform;
		Transform tfCoinsParent = GameObject.Find( "Canvas/Praise" ).transform;
		bool bEnter = false;
		for( int i = 0; i < iCount; i ++ )
		{
			Transform tfCoins = Instantiate( Resources.Load<Transform>( "Prefabs/Coins" ), tfCoinsParent );
			Color col = tfCoins.GetComponent<Image>().color;
			col.a = 0;
			tfCoins.GetComponent<Image>().color = col;
			col.a = 1;
			float fTime = UnityEngine.Random.Range( 0.2f, 0.6f );
			tfCoins.GetComponent<Image>().DOColor( col, fTime ).OnComplete( ()=> {
				tfCoins.DOMove( tfTarget.position, 1 ).OnComplete( ()=> {
					// Every lambda shares the one loop variable i, which equals iCount once the
					// loop ends, so this check holds in each callback. bEnter lets only the first
					// coin to arrive play the sound, refresh the total and start the next step.
					if( bEnter == false && i == iCount )
					{
						bEnter = true;
                        G_SoundManager._Inst.PlaySound( "Coins" );
						tfTarget.parent.Find( "Text" ).DOShakeScale( 0.5f, 1, 10, 90, true ).OnComplete( ()=>{
							SetCoins();
                            Main_UIManager._inst.StartNext();
						});
					}
				});
			});
		}
    }

    /// <summary>
    /// Keeps a single ripple, created on first use, 1 unit below the given point. It only moves
    /// when the target is more than 0.5 units away, so small moves do not restart the tween.
    /// </summary>
    public void ShowRipple( Vector3 pos )
    {
        pos.y --;
        if( m_tfRipple == null )
        {
            m_tfRipple = Instantiate( Resources.Load<Transform>( "Prefabs/Ripple" ), GameObject.Find( "Containers/Ripple" ).transform );
        }
        if( Vector3.Distance( m_tfRipple.position, pos ) > 0.5f )
        {
            m_tfRipple.DOMove( pos, 0.5f );
        }
    }

    public void ShowEmoji()
    {
        // The integer Random.Range excludes its upper bound, so this picks emoticon1 to emoticon4.
        string strEmoji = "Imgs/Emoji/emoticon" + UnityEngine.Random.Range( 1, 5 );
        Transform tfEmojiPos = GameObject.Find( "Canvas/Emoji/Pos" ).transform;
        Transform tfEmoji = Instantiate( Resources.Load<Transform>( "Prefabs/ItemEmoji" ), tfEmojiPos );
        Image img = tfEmoji.GetComponent<Image>();
        img.overrideSprite = Resources.Load< Sprite >( strEmoji );

        Color col = img.color;
        col.a = 0;
        img.color = col;
        col.a = 1;
        img.DOColor( col, 0.4f );

        // The emoji fades in, rises to y = 400, shakes, fades out and is then destroyed.
        tfEmoji.GetComponent<RectTransform>().DOAnchorPosY( 400, 0.5f ).OnComplete( ()=>{
            tfEmoji.DOShakeScale( 0.5f, 1, 10, 90, true ).OnComplete( ()=>{
                Color col1 = img.color;
                col1.a = 0;
                img.DOColor( col1, 0.4f ).OnComplete( ()=>{
                    Destroy( tfEmoji.gameObject );
                });
            });
        });
    }

    /// <summary>
    /// Converts a world point to screen space with the main camera, then to local coordinates in
    /// the canvas rectangle. worldCamera is the camera used for that second step.
    /// </summary>
    public Vector2 GetUIPos( Vector3 vt3Pos )
    {
        Vector2 pos;
        var canvas = GameObject.Find( "Canvas" ).GetComponent<Canvas>();
        RectTransformUtility.ScreenPointToLocalPointInRectangle( canvas.transform as RectTransform, Camera.main.WorldToScreenPoint( vt3Pos ), canvas.worldCamera, out pos );
        return pos;
    }

    /// <summary>
    /// Requires that a bottle has already been created by SetBottle.
    /// </summary>
    public Transform GetCurrentBottle()
    {
        return m_currentColorBottle.transform;
    }

    /// <summary>
    /// Animates a hand from the bottle to vtPos, back to the bottle, and to vtPos again, then fades
    /// it out. The hand is destroyed at the end, so m_hand reads as null next time and a new one is
    /// made.
    /// </summary>
    public void SetGuide( Vector3 vtPos )
    {
        if( m_bCanHand == false )
        {
            return;
        }
        m_bCanHand = false;
        if( m_hand == null )
        {
            m_hand = Instantiate( Resources.Load<Transform>( "Prefabs/Hand" ), GameObject.Find( "Canvas" ).transform );
            m_hand.name = "Hand";
        }

        Vector2 targetPos = GetUIPos( vtPos );

        RectTransform rt = m_hand.GetComponent<RectTransform>();
        Vector2 bottlePos = GetUIPos( m_currentColorBottle.transform.position );
        rt.anchoredPosition = bottlePos;

        Image img = m_hand.GetComponent<Image>();
        Color cl = img.color;
        cl.a = 0;
        img.color = cl;
        cl.a = 1;
        img.DOColor( cl, 0.4f );

        rt.DOAnchorPos( targetPos, 1 ).OnComplete( ()=>{
            // The bottle's position is read again here, because the bottle may have moved during
            // the first sweep.
            bottlePos = GetUIPos( m_currentColorBottle.transform.position );
            rt.DOAnchorPos( bottlePos, 0.2f ).OnComplete( ()=>{
                rt.DOAnchorPos( targetPos, 1 ).OnComplete( ()=>{
                    cl.a = 0;
                    img.DOColor( cl, 1.0f ).OnComplete( ()=>{
                        m_bCanHand = true;
                        Destroy( rt.gameObject );
                    });
                });
            });
        });
    }
}
