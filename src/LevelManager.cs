/*
 * Holds the game's fixed table of levels and tracks which one is being played. Start calls
 * InitLevel, which builds the table by calling AddLevel once per level, so a level's number is its
 * position in m_listLevel plus one. Other objects reach the instance through the static _Inst set
 * in Awake. They choose a level with SetLevelIndex, which also rewrites the on-screen level label,
 * and then read that level through GetCurrentLevelInfo and IsMini. Until SetLevelIndex succeeds,
 * the current level is 0 and GetCurrentLevelInfo has no valid entry to return.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    //当前的关卡
    int m_iCurrentLevel = 0;

   /// <summary>
   /// Levels are kept in the order InitLevel adds them, and that order defines the level numbers.
   /// The list stays empty until this object's Start has run.
   /// </summary>
   [HideInInspector] public List<LevelBean> m_listLevel = new List<LevelBean>();

    /// <summary>
    /// If more than one LevelManager runs Awake, the last one to do so overwrites this reference.
    /// </summary>
    public static LevelManager _Inst;
    void Awake()
    {
        // Assigning in Awake lets other objects find the instance from their own Start, since
        // Unity runs Awake on the loaded objects before any Start.
        _Inst = this;
    }
    // Use this for initialization
    void Start () {
        // The table is filled here rather than in Awake. Another script whose Start runs before
        // this one sees GetLevelCount() return 0 and GetLevelNum return 0 for every name.
        InitLevel();
    }

    /// <summary>
    /// Appends the levels in the fixed order written below, one AddLevel call per level. Calling it
    /// again would append a second copy after the first, and GetLevelNum would keep returning the
    /// first copy's numbers.
    /// </summary>
    void InitLevel()
    {
        //第1关
        string[] mini = { "carrot_orange", "carrot_green"};
        // The null third argument leaves listMini empty, so IsMini returns false for every color
        // while level 1 is current.
        AddLevel("Bg3", "Carrot", null, mini, LevelBean.Default);

        //第2关
        string[] mini2 = { "paw_yellow", "paw_orange" };
        AddLevel("Bg4", "Paw", null, mini2, LevelBean.Default);

        //第3关
        string[] mini3 = { "cat_orange", "cat_orange_1" };
        string[] normal3 = { "cat_brown"};
        // The literal 1 is used here instead of a named LevelBean constant. Which camera placement
        // it selects depends on LevelBean's constant values.
        AddLevel("Bg2", "Cat", normal3, mini3, 1);

        //第4关
        string[] mini4 = { "watermelon_red" };
        string[] normal4 = { "watermelon_black", "watermelon_green" };
        // LevelBean.Top selects the other camera placement; LevelBean.Default keeps the default one.
        AddLevel("Bg3", "Watermelon", normal4, mini4, LevelBean.Top);

        //第5关
        string[] mini5 = { "milktea_pink", "milktea_red", "milktea_brown" };
        AddLevel("Bg2", "MilkTea", null, mini5, LevelBean.Default);

        //第6关
        string[] mini6 = { "house_pink", "house_yellow", "house_purple", "house_orange" };
        AddLevel("Bg4", "House", null, mini6, LevelBean.Default);

        //第7关
        string[] mini7 = { "icecream_yellow" };
        string[] normal7 = { "icecream_pink", "icecream_pink_1", "icecream_green", "icecream_orange" };
        AddLevel("Bg2", "Icecream", normal7, mini7, LevelBean.Top);

        //第8关
        string[] mini8 = { "perfume_blue_1" };
        string[] normal8 = { "perfume_blue", "perfume_orange", "perfume_pink", "perfume_red" };
        AddLevel("Bg1", "Perfume", normal8, mini8, LevelBean.Top);

        //第9关
        string[] mini9 = { "bear_red" };
        string[] normal9 = { "bear_brown"};
        AddLevel("Bg1", "Bear", normal9, mini9, LevelBean.Default);

        //第10关
        string[] mini10 = { "dress_red", "dress_blue", "dress_pink" };
        string[] normal10 = { "dress_yellow" };
        AddLevel("Bg1", "Dress", normal10, mini10, LevelBean.Top);

        //第11关
        string[] mini11 = { "candy_blue", "candy_green", "candy_yellow", "candy_pink" };
        AddLevel("Bg1", "Candy", null, mini11, LevelBean.Default);

        //第12关
        string[] mini12 = { "rainbow_blue" };
        string[] normal12 = { "rainbow_red", "rainbow_yellow", "rainbow_green", "rainbow_orange" };
        AddLevel("Bg1", "Rainbow", normal12, mini12, LevelBean.Top);

        //第13关
        string[] mini13 = { "cake_yellow_1", "cake_red" };
        string[] normal13 = { "cake_yellow" };
        AddLevel("Bg1", "Cake", normal13, mini13, LevelBean.Top);

        //14
        string[] mini14 = { "flipflops_green", "flipflops_blue" };
        string[] normal14 = { "flipflops_pink" };
        AddLevel("Bg1", "Flipflops", normal14, mini14, LevelBean.Default);

        //15
        string[] mini15 = { "hat_pink", "hat_yellow", "hat_blue", "hat_orange" };
        // Here the mini array is the third argument and the fourth is null, so these colors land
        // in listMini. In most other levels the mini array is passed fourth.
        AddLevel("Bg1", "Hat", mini15, null, LevelBean.Top);

        //16
        string[] mini16 = { "avocado_brown", "avocado_yellow", "avocado_green" };
        string[] normal16 = {"avocado_green_1" };
        AddLevel("Bg1", "Avocado", normal16, mini16, LevelBean.Default);

        //17
        string[] mini17 = { "shell_green", "shell_red", "shell_yellow", "shell_orange" };
        AddLevel("Bg1", "Shell", null, mini17, LevelBean.Default);

        //18
        string[] mini18 = { "sock_orange", "sock_green", "sock_purple", "sock_yellow" };
        AddLevel("Bg1", "Sock", mini18, null, LevelBean.Top);

        //19
        string[] mini19 = { "cactus_green" };
        AddLevel("Bg1", "Cactus", null, mini19, LevelBean.Default);

        //20
        string[] mini20 = { "kite_orange", "kite_green", "kite_yellow", "kite_blue" };
        string[] normal20 = { "kite_yellow_1" };
        AddLevel("Bg2", "Kite", normal20, mini20, LevelBean.Default);

        //21
        string[] mini21 = { "umbrella_green" };
        string[] normal21 = { "umbrella_orange", "umbrella_pink", "umbrella_yellow", "umbrella_yellow_1", "umbrella_red" };
        AddLevel("Bg4", "Umbrella", normal21, mini21, LevelBean.Top);

        //22
        string[] mini22 = { "bread_yellow", "bread_orange", "bread_yellow_1", "bread_orange_1", "bread_red" };
        string[] normal22 = { "bread_blackred", "bread_green" };
        AddLevel("Bg2", "Bread", normal22, mini22, LevelBean.Top);

        //23
        string[] mini23 = { "crab_red", "crab_red_1" };
        string[] normal23 = { "crab_brown", "crab_yellow", "crab_orange" };
        AddLevel("Bg2", "Crab", normal23, mini23, LevelBean.Top);

        //24
        string[] mini24 = { "crown_yellow", "crown_red" };
        string[] normal24 = { "crown_blue", "crown_green_1", "crown_orange", "crown_purple", "crown_green" };
        AddLevel("Bg3", "Crown", normal24, mini24, LevelBean.Top);

        //25
        string[] mini25 = { "duck_orange", "duck_yellow", "duck_orange_1" };
        string[] normal25 = { "duck_black", "duck_yellow_1" };
        AddLevel("Bg4", "Duck", normal25, mini25, LevelBean.Default);

        //26
        string[] mini26 = { "donuts_yellow", "donuts_pink" };
        string[] normal26 = { "donuts_green", "donuts_red", "donuts_purple" };
        AddLevel("Bg4", "Donuts", normal26, mini26, LevelBean.Top);

        //27
        string[] mini27 = { "lipstick_red", "lipstick_black" };
        string[] normal27 = { "lipstick_orange", "lipstick_yellow" };
        AddLevel("Bg2", "Lipstick", normal27, mini27, LevelBean.Top);

        //28
        string[] mini28 = { "orange_orange_1" };
        string[] normal28 = { "orange_orange", "orange_yellow" };
        AddLevel("Bg3", "Orange", normal28, mini28, LevelBean.Top);

        //29
        string[] mini29 = { "spaceship_green", "spaceship_red" };
        string[] normal29 = { "spaceship_green_1", "spaceship_orange", "spaceship_yellow" };
        AddLevel("Bg2", "Spaceship", normal29, mini29, LevelBean.Top);

        //30
        string[] mini30 = { "shell_yellow" };
        string[] normal30 = { "conch_yellow", "shell_red", "conch_green" };
        // Color keys are not unique across levels, since "shell_red" also appears in level 17.
        // IsMini only consults the current level, so the same key can be treated differently per
        // level.
        AddLevel("Bg2", "Conch", normal30, mini30, LevelBean.Top);

        //31
        string[] mini31 = { "cream_orange" };
        string[] normal31 = { "cream_blue", "cream_yellow" };
        AddLevel("Bg2", "Cream", normal31, mini31, LevelBean.Top);

        //32
        string[] mini32 = { "octopus_pink", "octopus_pink_1" };
        string[] normal32 = { "octopus_purple", "octopus_yellow", "octopus_red" };
        AddLevel("Bg2", "Octopus" , normal32, mini32, LevelBean.Default);

        //33
        string[] mini33 = { "fish_green" ,"fish_yellow","fish_yellow_1"};
        string[] normal33 = { "fish_black" };
        AddLevel("Bg2", "Fish", normal33, mini33, LevelBean.Default);

        //34
        string[] mini34 = { "pianokey_yellow", "pianokey_red" };
        string[] normal34 = { "pianokey_black" };
        AddLevel("Bg2", "Pianokey", normal34, mini34, LevelBean.Default);

        //35
        string[] mini35 = { "milk_red", "milk_green_1" };
        string[] normal35 = { "milk_black", "milk_blue", "milk_green" };
        AddLevel("Bg2", "Milk", normal35, mini35, LevelBean.Top);

        //36
        string[] mini36 = {"lollipop_purple"};
        string[] normal36 = { "lollipop_red", "lollipop_green", "lollipop_yellow_1", "lollipop_pink", "lollipop_yellow" };
        AddLevel("Bg2", "Lollipop", normal36, mini36, LevelBean.Default);

        //37
        string[] mini37 = {"washer_purple"};
        string[] normal37 = { "washer_red", "washer_yellow", "washer_yellow_1", "washer_green" };
        AddLevel("Bg2", "Washer", normal37, mini37, LevelBean.Top);

        //38
        string[] mini38 = {"fridge_pink"};
        string[] normal38 = { "fridge_blue", "fridge_yellow" };
        AddLevel("Bg2", "Fridge", normal38, mini38, LevelBean.Top);

        //39
        string[] mini39 = { "cookies_orange", "cookies_yellow" };
        string[] normal39 = { };
        // An empty array has the same effect as null, so level 39 gets an empty listMini.
        AddLevel("Bg2", "Cookies", normal39, mini39, LevelBean.Default);

        //40
        AddLevel("Bg2", "Clown", 
            new string[] { "clown_red", "clown_green", "clown_red_1", "clown_brown" }, 
            new string[] { "clown_purple", "clown_orange", "clown_pink" }, 
            LevelBean.Top);

        //41
        AddLevel("Bg1", "Pot",
            new string[] { "pot_yellow_1" }, 
            new string[] { "pot_green", "pot_yellow" },
            LevelBean.Default);

        //42
        AddLevel("Bg2", "Sailboat",
            new string[] { "sailboat_orange", "sailboat_green" }, 
            new string[] { "sailboat_yellow", "sailboat_blue", "sailboat_yellow_1" },
            LevelBean.Default);

        //43
        AddLevel("Bg1", "Elephant",
            new string[] { "elephant_blue", "elephant_blue_1", "elephant_pink", "elephant_yellow", "elephant_black" },
            new string[] {  },
            LevelBean.Top);

        //44
        AddLevel("Bg3", "Camera",
            new string[] { "camera_yellow", "camera_red", "camera_brown" },
            new string[] { "camera_pink", "camera_pink_1" },
            LevelBean.Top);
        
        //45
        AddLevel("Bg1", "Monkey",
            new string[] { "monkey_blue", "monkey_brown_1", "monkey_green", "monkey_pink", "monkey_red" },
            new string[] { "monkey_brown", "monkey_yellow" },
            LevelBean.Top);

        //46
        AddLevel("Bg4", "Glasses",
            new string[] {  },
            new string[] { "glasses_yellow", "glasses_blue" },
            LevelBean.Default);

        //47
        AddLevel("Bg2", "Popsicle",
            new string[] {  },
            new string[] { "popsicle_red", "popsicle_green", "popsicle_yellow", "popsicle_yellow_1" },
            LevelBean.Default);

        //48
        AddLevel("Bg1", "Owl",
            new string[] { "owl_red", "owl_brown" },
            new string[] { "owl_purple", "owl_pink" },
            LevelBean.Top);

        //49
        AddLevel("Bg4", "Clock",
            new string[] { "clock_brown", "clock_brown_1", "clock_green", "clock_orange", "clock_yellow" },
            new string[] { "clock_yellow_1" },
            LevelBean.Default);

        //50
        AddLevel("Bg2", "Magicwand",
            new string[] { "magicwand_red", "magicwand_pink" },
            new string[] { "magicwand_orange", "magicwand_green", "magicwand_yellow", "magicwand_blue" },
            LevelBean.Top);

        //51
        AddLevel("Bg4", "Penguin",
            new string[] { "penguin_yellow", "penguin_pink", "penguin_red", "penguin_gray", "penguin_orange", "duck_black" },
            new string[] {  },
            LevelBean.Top);

        //52
        AddLevel("Bg1", "Pineapple",
            new string[] {  },
            new string[] { "pineapple_yellow", "pineapple_green" },
            LevelBean.Default);

        //53
        AddLevel("Bg3", "Roadcone",
            new string[] {  },
            new string[] { "roadcone_orange", "roadcone_yellow" },
            LevelBean.Top);

        //54
        AddLevel("Bg1", "Chick",
            new string[] { "chick_orange", "chick_yellow_1", "chick_black" },
            new string[] { "chick_yellow" },
            LevelBean.Top);

        //55
        AddLevel("Bg3", "Fireballoon",
            new string[] { "fireballoon_green", "fireballoon_yellow_1" },
            new string[] { "fireballoon_orange", "fireballoon_yellow", "fireballoon_brown" },
            LevelBean.Top);

        //56
        AddLevel("Bg2", "Car",
            new string[] { "car_red", "car_yellow", "car_yellow_1", "car_blue", "car_black" },
            new string[] {  },
            LevelBean.Top);

        //57
        AddLevel("Bg1", "Love",
            new string[] { "love_green", "love_yellow", "love_orange", "love_purple", "love_yellow_1", "love_red", "love_blue" },
            new string[] {  },
            LevelBean.Default);

        //58
        AddLevel("Bg4", "Frenchfries",
            new string[] { "frenchfries_pink", "frenchfries_red", "frenchfries_black" },
            new string[] { "frenchfries_yellow", "frenchfries_pink_1" },
            LevelBean.Default);

        //59
        AddLevel("Bg2", "Handle",
            new string[] { "handle_green", "handle_green_1", "handle_yellow_1", "handle_red", "handle_purple" },
            new string[] { "handle_yellow", "handle_pink" },
            LevelBean.Top);

        //60
        AddLevel("Bg1", "Sunflower",
            new string[] { "sunflower_red", "sunflower_brown" },
            new string[] { "sunflower_orange", "sunflower_green", "sunflower_purple", "sunflower_yellow", "sunflower_blue", "sunflower_pink" },
            LevelBean.Default);
    }

    /// <summary>
    /// The third argument fills listMini and the fourth fills listNormal, whatever the local arrays
    /// at the call sites are named. A null or empty array leaves that list empty. cameraPosType is
    /// LevelBean.Default or LevelBean.Top.
    /// </summary>
    void AddLevel(string exbBg, string strName, string[] mini, string[] normal, int cameraPosType = 0)
    {
        LevelBean bean = new LevelBean(strName);
        // The back and bottom names are derived from the level name. For example, "Cat" gives
        // "Cat_Back" and "Cat_Bottom".
        bean.strBack = strName + "_Back";
        bean.strBottom = strName + "_Bottom";
        bean.cameraPosType = cameraPosType;
        bean.exbBg = exbBg;

        if (mini != null)
        {
            // Elements are copied one by one in array order and duplicates are kept. Changing the
            // caller's array afterwards does not alter the bean's list.
            for (int i = 0; i < mini.Length; i++)
            {
                bean.listMini.Add(mini[i]);
            }
        }
        if (normal != null)
        {
            for (int i = 0; i < normal.Length; i++)
            {
                bean.listNormal.Add(normal[i]);
            }
        }
        // Appending last makes this level's number equal to m_listLevel.Count after the add.
        m_listLevel.Add(bean);
    }

    /// <summary>
    /// Scans in level order and returns the 1-based number of the first bean whose strName equals
    /// strName exactly (case-sensitive). It returns 0 when none match. For example, a match at list
    /// index 2 returns 3.
    /// </summary>
    public int GetLevelNum(string strName)
    {
        for (int i = 0; i < m_listLevel.Count; i++)
        {
            if (strName == m_listLevel[i].strName)
                return i + 1;
        }
        return 0;
    }
    public int GetLevelCount()
    {
        return m_listLevel.Count;
    }

    public LevelBean GetCurrentLevelInfo()
    {
        // Precondition: SetLevelIndex must have succeeded first. With the initial value 0 this
        // indexes -1, which makes List throw ArgumentOutOfRangeException.
        return m_listLevel[m_iCurrentLevel - 1];
    }

    public int GetCurrentLevelIndex()
    {
        // Returns the same 1-based number that SetLevelIndex stored, or 0 before any level is set.
        return m_iCurrentLevel;
    }

    /// <summary>
    /// Level numbers run from 1 to GetLevelCount(). Values outside that range are rejected here,
    /// and the caller gets false with the current level unchanged.
    /// </summary>
    public bool SetLevelIndex(int iLevel)
    {
        // With the 60 levels InitLevel adds, 0 and 61 are rejected and 1 through 60 are accepted.
        if (iLevel > m_listLevel.Count || iLevel < 1)
            return false;
        else
        {
            m_iCurrentLevel = iLevel;
            // GameObject.Find returns null if no active object exists at the path "Canvas/Level",
            // and the GetComponent call then throws. The level number is already stored at that
            // point.
            GameObject.Find("Canvas/Level").GetComponent<Text>().text = "关卡 " + iLevel;
            return true;
        }
    }

    public bool IsMini(string strColor)
    {
        // The lookup reads listMini, which holds the third AddLevel argument. For level 3 that
        // list is {"cat_brown"}, so IsMini("cat_brown") returns true and IsMini("cat_orange")
        // returns false.
        List<string> mini = GetCurrentLevelInfo().listMini;
        for (int i = 0; i < mini.Count; i++)
        {
            if (mini[i] == strColor)
                return true;
        }
        return false;
    }
}
