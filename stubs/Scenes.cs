// Stand-in for the game's scenes and prefabs (the .unity and .prefab files), the host's part of
// loading them: each builds only the objects, names and components that the scripts look up, with
// the buttons wired as the inspector would. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Scenes
    {
        static bool s_bAsset;

        static GameObject Obj(string name, GameObject parent = null, bool bActive = true, bool bUI = false)
        {
            GameObject go = new GameObject(name, bUI, s_bAsset);
            if (parent != null) go.transform.SetParentLocal(parent.transform);
            go.m_bActive = bActive;
            return go;
        }

        static GameObject Ui(string name, GameObject parent, bool bActive = true)
        {
            return Obj(name, parent, bActive, true);
        }

        static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        static GameObject Btn(string name, GameObject parent, params Action[] onClick)
        {
            GameObject go = Ui(name, parent);
            Button btn = Add<Button>(go);
            foreach (Action call in onClick) btn.onClick.AddListener(call);
            return go;
        }

        static GameObject Txt(string name, GameObject parent)
        {
            GameObject go = Ui(name, parent);
            Add<Text>(go);
            return go;
        }

        /// <summary>
        /// Scroll View {Viewport {Content}}, the viewport 1080 × 1500.
        /// </summary>
        static void ScrollView(GameObject parent)
        {
            GameObject viewport = Ui("Viewport", Ui("Scroll View", parent));
            viewport.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1500);
            Ui("Content", viewport);
        }

        internal static void Build(string name)
        {
            Add<Camera>(Obj("Main Camera"));
            switch (name)
            {
                case "IndexScene": IndexScene(); break;
                case "MainScene": MainScene(); break;
                case "StoreScene": StoreScene(); break;
                case "CollectScene": CollectScene(); break;
                case "ExhibitionScene": ExhibitionScene(); break;
                default: throw new ArgumentException("no scene " + name);
            }
        }

        static void IndexScene()
        {
            GameObject mgr = Obj("Manager");
            Add<Index_UIManager>(mgr);
            Add<LevelManager>(mgr);
            Add<BottleManager>(mgr);
            GameObject canvas = Ui("Canvas", null);
            string[] names = { "Start", "Store", "Exhibition", "Exit" };
            foreach (string n in names)
            {
                GameObject go = Ui(n, canvas);
                if (n == "Store" || n == "Exhibition") Add<Comm_AniBtn>(go);
                Ui("Model", go);
                Add<Index_Btn>(Ui("Btn" + n, go));
            }
        }

        static void MainScene()
        {
            Add<G_SoundManager>(Obj("G_SoundManger"));
            GameObject wall = Obj("BgWall");
            Add<MeshRenderer>(Obj("WallBack", wall));
            GameObject bottom = Obj("WallBottom", wall);
            Add<MeshRenderer>(bottom);
            Add<MeshCollider>(bottom);
            bottom.transform.localScale = new Vector3(40, 1, 40);
            bottom.transform.localPosition = new Vector3(0, -0.5f, 0);
            bottom.layer = LayerMask.NameToLayer("Ground");
            ParticleSystem.EmissionModule smoke = Add<ParticleSystem>(Obj("Smoke")).emission;
            smoke.enabled = false;
            GameObject containers = Obj("Containers");
            foreach (string n in new string[] { "Mould", "ColorBottle", "Tools", "MainProduct", "Ripple", "Firework" }) Obj(n, containers);
            GameObject mgr = Obj("UIManager");
            Add<Main_GameManager>(mgr);
            Main_UIManager ui = Add<Main_UIManager>(mgr);

            GameObject canvas = Ui("Canvas", null);
            Add<Canvas>(canvas);
            Txt("Level", canvas);
            GameObject coin = Ui("Coin", canvas);
            Add<Image>(Ui("Icon", coin));
            Txt("Text", coin);
            Add<Slider>(Ui("Progress", canvas));
            Add<Slider>(Ui("DryerProgress", canvas, false));
            Ui("Pos", Ui("Reference", canvas));
            GameObject color = Ui("Color", canvas);
            Ui("Top", color);
            Ui("Bottom", color);
            Ui("Pos", Ui("Emoji", canvas));
            Ui("Praise", canvas);
            Btn("Dryer", canvas, ui.OnDryer).SetActive(false);
            Btn("Done", canvas, ui.OnDone).SetActive(false);
            GameObject lvBtns = Ui("LvBtns", canvas, false);
            Txt("Text", Btn("BtnNext", lvBtns, ui.OnNext));
            Txt("Text", Btn("BtnAgain", lvBtns, ui.OnNextWithAd));
            Main_PanelCollect collect = null;
            Main_PanelStore store = null;
            Btn("LeftBtn_Collect", canvas, () => collect.OnCollect());
            Btn("LeftBtn_Bottle", canvas, () => store.OnStoreOpen());
            Add<Main_BtnPass>(Btn("RightBtn_Pass", canvas, ui.OnPass));
            Btn("BtnReplay", canvas, ui.OnReplay);
            Btn("BtnOption", canvas, ui.OnOption);

            Ui("Panel_Collect_Mask", canvas, false);
            GameObject panelCollect = Ui("Panel_Collect", canvas);
            collect = Add<Main_PanelCollect>(panelCollect);
            ScrollView(panelCollect);
            Btn("BtnClose", panelCollect, collect.OnCloseCollect);
            Btn("BtnBottle", panelCollect, collect.OnBottole);

            GameObject panelStore = Ui("Panel_Store", canvas);
            store = Add<Main_PanelStore>(panelStore);
            Txt("Text", Ui("Coin", panelStore));
            ScrollView(panelStore);
            Btn("BtnBack", panelStore, store.OnStoreResume);

            Ui("Panel_Option_Mask", canvas, false);
            GameObject panelOption = Ui("Panel_Option", canvas);
            Add<Animator>(panelOption);
            Main_Option option = Add<Main_Option>(panelOption);
            GameObject frame = Ui("Frame", panelOption);
            GameObject sound = Btn("Btn", Ui("Sound", frame), option.OnSound);
            Add<Image>(sound);
            Txt("Text", sound);
            GameObject vibration = Btn("Btn", Ui("Vibration", frame), option.OnVibration);
            Add<Image>(vibration);
            Txt("Text", vibration);
            Btn("BtnBack", panelOption, option.OnBack, option.EnableForOption);
        }

        static void StoreScene()
        {
            GameObject mgr = Obj("Manager");
            Add<Store_GameManager>(mgr);
            Store_UIManager ui = Add<Store_UIManager>(mgr);
            GameObject canvas = Ui("Canvas", null);
            Txt("Text", Ui("Coin", canvas));
            ScrollView(canvas);
            Btn("BtnBack", canvas, ui.OnBack);
        }

        static void CollectScene()
        {
            Collect_UIManager ui = Add<Collect_UIManager>(Obj("Manager"));
            GameObject canvas = Ui("Canvas", null);
            Add<Canvas>(canvas);
            Txt("Text", Ui("Coin", canvas));
            ScrollView(canvas);
            Btn("BtnBack", canvas, ui.OnBack);
        }

        static void ExhibitionScene()
        {
            Obj("MainProduct");
            Exb_UIManager ui = Add<Exb_UIManager>(Obj("Manager"));
            GameObject canvas = Ui("Canvas", null);
            Add<Image>(Ui("Bg", canvas));
            foreach (string n in new string[] { "ModelSame", "ColorSame" })
            {
                GameObject go = Ui(n, canvas);
                Add<Slider>(Ui("Slider", go));
                Txt("Text", go);
            }
            Txt("MatchValue", canvas);
            Btn("BtnReplay", canvas, ui.OnReplay);
            Btn("BtnNo", canvas, ui.OnNo);
        }

        /// <summary>
        /// The prefab stand-in at a Resources path, or null.
        /// </summary>
        internal static GameObject Prefab(string path)
        {
            s_bAsset = true;
            try { return BuildPrefab(path, path.Split('/')); }
            finally { s_bAsset = false; }
        }

        static GameObject BuildPrefab(string path, string[] parts)
        {
            string name = parts[parts.Length - 1];
            switch (path)
            {
                case "Prefabs/StoreItem":
                    GameObject item = Ui(name, null);
                    Add<Image>(item);
                    Add<Button>(item);
                    Add<Image>(Ui("Product", item));
                    GameObject btn = Ui("Btn", item);
                    Add<Image>(btn);
                    Txt("Text", Ui("Coin", btn));
                    Ui("Border", item, false);
                    return item;
                case "Prefabs/CollectItem":
                    GameObject collect = Ui(name, null);
                    Add<Image>(collect).sprite = new Sprite { name = "collect1" };
                    Add<Button>(collect);
                    Add<Image>(Ui("Product", collect));
                    return collect;
                case "ColorButton/Item":
                    GameObject colorBtn = Ui(name, null);
                    Add<Image>(colorBtn);
                    Add<Button>(colorBtn);
                    Ui("Choose", colorBtn, false);
                    return colorBtn;
                case "Prefabs/Coins":
                case "Prefabs/Hand":
                case "Prefabs/ItemEmoji":
                    GameObject image = Ui(name, null);
                    Add<Image>(image);
                    return image;
                case "Prefabs/Love":
                    GameObject love = Obj(name);
                    Add<ParticleSystem>(love);
                    return love;
                case "Prefabs/Ripple":
                case "Prefabs/MiniFirework":
                case "Prefabs/Dust":
                case "Prefabs/RibbonFirework":
                case "Prefabs/ShiningStar":
                    return Obj(name);
                case "Model/Tools/Dryer":
                    return Model(name, true, typeof(Main_DryerController));
            }
            if (parts.Length == 4 && path.StartsWith("Model/ColorBottle/NormalBottle/"))
            {
                GameObject bottle = Model(name, true, typeof(Main_ColorBottleController));
                foreach (string n in new string[] { "Drop", "Paint" })
                {
                    GameObject go = Obj(n, bottle);
                    ParticleSystem.CollisionModule collision = Add<ParticleSystem>(go).collision;
                    collision.enabled = true;
                    Add<Renderer>(go);
                }
                return bottle;
            }
            if (parts.Length == 4 && parts[0] == "Model" && parts[1] == "Tools") return Model(name, true, typeof(Main_Tools));
            if (parts.Length == 3 && parts[0] == "Model" && parts[1] == "Ref") return Model(name, false, null);
            if (parts.Length == 3 && parts[0] == "Model" && parts[1] == "Mould" && name.StartsWith("Mould_")) return Mould(name.Substring(6));
            return null;
        }

        static GameObject Model(string name, bool bCollider, Type script)
        {
            GameObject go = Obj(name);
            Add<MeshRenderer>(go);
            if (bCollider) Add<MeshCollider>(go);
            if (script != null) go.Attach((Component)Activator.CreateInstance(script));
            return go;
        }

        /// <summary>
        /// A mould for a level of LevelManager's table, built from the level's colours: the first
        /// half (rounded up) in the first Layer, the rest in a second; (number − 1) mod 3 tool slots.
        /// </summary>
        static GameObject Mould(string level)
        {
            List<LevelBean> levels = (object)LevelManager._Inst == null ? new List<LevelBean>() : LevelManager._Inst.m_listLevel;
            int index = levels.FindIndex(l => l.strName == level);
            if (index < 0) return null;
            GameObject root = Model("Mould_" + level, true, typeof(Main_MouldController));
            Add<Rigidbody>(root);
            Add<MeshRenderer>(Obj(level, Obj("Mould", root))).transform.localScale = new Vector3(1, 2, 1);
            GameObject liquid = Obj("Liquid", root);
            GameObject liquidCollider = Obj("LiquidCollider", root);
            GameObject reminder = Obj("LiquidReminder", root);
            GameObject toolsReminder = Obj("ToolsReminder", root);
            Obj("Tools", root);

            List<string> colours = new List<string>(levels[index].listMini);
            colours.AddRange(levels[index].listNormal);
            int iFirst = (colours.Count + 1) / 2;
            List<List<string>> layers = new List<List<string>> { colours.GetRange(0, iFirst) };
            if (colours.Count > 1) layers.Add(colours.GetRange(iFirst, colours.Count - iFirst));
            for (int k = 0; k < layers.Count; k++)
            {
                GameObject layer = Obj("Layer", liquid);
                GameObject colliderLayer = Obj("Layer", liquidCollider);
                layer.transform.localPosition = colliderLayer.transform.localPosition = new Vector3(0, k, 0);
                Obj("Layer", reminder);
                for (int i = 0; i < layers[k].Count; i++)
                {
                    Vector3 pos = new Vector3(1.5f * (i - (layers[k].Count - 1) / 2f), 0, 0);
                    GameObject piece = Obj(layers[k][i], layer);
                    Add<MeshRenderer>(piece);
                    piece.transform.localPosition = pos;
                    GameObject twin = Obj(layers[k][i], colliderLayer);
                    Add<MeshCollider>(twin);
                    Add<Main_Liquid>(twin)._ColorName = layers[k][i];
                    twin.transform.localPosition = pos;
                }
            }
            for (int j = 1; j <= index % 3; j++)
            {
                GameObject slot = Obj("Tool_" + j, toolsReminder);
                Add<MeshCollider>(slot);
                slot.transform.localPosition = new Vector3(1.5f * (j - 1), 1.5f, 0);
            }
            return root;
        }
    }
}
