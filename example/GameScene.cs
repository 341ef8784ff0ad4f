/*
 * Builds the game's objects in code and hands them to Engine.LoadScene, either for play (Load) or
 * for level generation (LoadGenerator). Build makes each object through Make, which adds the
 * component to a new named object and lets Fill supply its empty references. Only after that does
 * Build set the hand-chosen values and list entries. Nest then regroups the generated children
 * under their roots, and Set writes float fields picked by a name prefix. Load applies the
 * overrides only after Build, so they change finished objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using OFrameWork;
using Omen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects the game's scene would hold, set up in code: no scene file is written. Fields that
/// are references to parts of an object are filled generically with blank children; the rest is
/// set by hand.
/// </summary>
public static class GameScene
{
    /// <summary>The checkout's src/ folder: Application.dataPath.</summary>
    public static string FindDataPath()
    {
        // Climbs from the program's base folder one parent at a time: a base folder of
        // /work/example/bin/Debug reaches /work, finds /work/src/Resources and returns /work/src.
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
            {
                return Path.Combine(dir.FullName, "src");
            }
        }
        // Reached only when the climb passes the file-system root without finding src/Resources.
        throw new DirectoryNotFoundException("src/Resources not found above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// Loads the game scene; each override "Type.Field=value" sets an inspector value first.
    /// </summary>
    public static void Load(IEnumerable<string> overrides)
    {
        Engine.LoadScene(() =>
        {
            // Build runs before any override, so an override replaces a value Build or Fill
            // already set. Overrides apply in the given order, so a later one for the same field
            // wins.
            Build();
            foreach (string item in overrides)
            {
                Override(item);
            }
        });
    }

    /// <summary>
    /// The generator scene: Algorithms with the map list that made the shipped level files.
    /// </summary>
    public static void LoadGenerator()
    {
        Engine.LoadScene(() =>
        {
            // Seeding Unity's random generator with 1 makes the generated maps repeat from run to
            // run, as long as the same random calls follow.
            UnityEngine.Random.InitState(1);
            Algorithms algorithms = Make<Algorithms>("Algorithms");
            // Easy: 5 by 5 boards, 10 maps, and one colour entry each for 4 and 5 colours. Medium
            // and Hard take the same argument order.
            algorithms.ListMapConfigure.Add(Map("/Resources/Level/Easy/", 5, 10, 4, 5));
            algorithms.ListMapConfigure.Add(Map("/Resources/Level/Medium/", 6, 5, 5, 6));
            algorithms.ListMapConfigure.Add(Map("/Resources/Level/Hard/", 7, 5, 6, 7));
            foreach (MapConfigure map in algorithms.ListMapConfigure)
            {
                // The paths start with a slash, so they are joined to Application.dataPath by
                // plain concatenation; Path.Combine would drop the first part for a rooted second
                // one. CreateDirectory does nothing for a folder that already exists.
                Directory.CreateDirectory(Application.dataPath + map.FilePath);
            }
        });
    }

    public static MapConfigure Map(string path, int length, int count, params int[] colors)
    {
        // RandomCount is always 200 here; only the path, board size, map count and colour counts
        // vary.
        MapConfigure map = new MapConfigure { FilePath = path, MatrixLength = length, RandomCount = 200, MapCount = count };
        // Each colour count becomes one PerMapConfigure with weight 1, so all entries weigh the
        // same: Map(path, 6, 5, 5, 6) gives two entries, ColorLength 5 and 6.
        map.ListColor = colors.Select(color => new PerMapConfigure { ColorLength = color, Weight = 1 }).ToList();
        return map;
    }

    private static void Build()
    {
        Transform prefabs = new GameObject("Prefabs").transform;
        // Prefab objects are made under this inactive holder, so they are never activeInHierarchy.
        // Player.Find skips inactive objects, so it never picks a prefab instead of a live copy.
        prefabs.gameObject.SetActive(false);

        new GameObject("Main Camera", typeof(Camera));
        Make<FaceManager>("FaceManager").FilePath = "Configure/Face";

        AdsMediation ads = Make<AdsMediation>("AdsMediation");
        // Each provider is a child of the AdsMediation object. The interstitial gets a show
        // interval of 30, the banner and rewarded video 0.
        ads.ListAdsConfig.Add(AdsConfig(AdsType.Banner, 0, Make<UnityAdsBanner>("UnityAdsBanner", ads.transform)));
        ads.ListAdsConfig.Add(AdsConfig(AdsType.Interstitial, 30, Make<UnityAdsInterstitial>("UnityAdsInterstitial", ads.transform)));
        ads.ListAdsConfig.Add(AdsConfig(AdsType.RewardedVideo, 0, Make<UnityAdsRewardedVideo>("UnityAdsRewardedVideo", ads.transform)));
        Make<AudioManager>("AudioManager");

        Configure configure = Make<Configure>("Configure");
        // Arguments are mode, level count, whether levels lock, stars to unlock and gold for a
        // win. ModeConfig builds the path from the mode's name, e.g. Level/Medium/, which is the
        // folder LoadGenerator creates under Resources.
        configure.ListModeConfigure.Add(ModeConfig(Mode.Easy, 10, false, 0, 10));
        configure.ListModeConfigure.Add(ModeConfig(Mode.Medium, 5, true, 3, 20));
        configure.ListModeConfigure.Add(ModeConfig(Mode.Hard, 5, true, 6, 30));
        // Entry 0 is never read because the loop starts at 1: (ColorType)1 gets red, (ColorType)2
        // a darker green, up to (ColorType)8 with magenta.
        Color[] tapColors = { Color.clear, new Color(1, 0, 0), new Color(0, 0.8f, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0.5f, 0), new Color(0.5f, 0, 0.5f), new Color(0, 1, 1), new Color(1, 0, 1) };
        for (int i = 1; i < tapColors.Length; i++)
        {
            configure.ListDotView.Add(Filled(new DotViewData { color = (ColorType)i, TapColor = tapColors[i] }));
        }
        // As with the colours, entry 0 is skipped: (LineDirection)1 turns 90 degrees, 2 turns 270,
        // 3 turns 180 and 4 keeps 0.
        float[] rotations = { 0, 90, 270, 180, 0 };
        for (int i = 1; i < rotations.Length; i++)
        {
            configure.ListLineView.Add(new DotLineView { lineDirection = (LineDirection)i, Rotation = rotations[i] });
        }

        UnityInit unityInit = Make<UnityInit>("UnityInit");
        unityInit.AndroidAdsID = "0000000";
        unityInit.testMode = true;
        Purchaser purchaser = Make<Purchaser>("Purchaser");
        // These ids are the productId values of the shop entries set further down. So a shop
        // entry's id names a product the store was set up with.
        purchaser.ListConsumable.AddRange(new[] { "coins_100", "coins_500" });
        purchaser.ListNonConsumable.Add("remove_ads");
        Make<RateManager>("RateManager").ListLevel.AddRange(new[] { 3, 8 });

        // The prefab fields are assigned by hand because Fill passes over every field whose name
        // starts with Prefab.
        IGameManager game = Make<IGameManager>("GameManager");
        game.PrefabsDot = Make<Dot>("Dot", prefabs);
        game.PrefabsMapGrid = Make<MapGrid>("MapGrid", prefabs);
        game.PrefabsHead = Make<Head>("Head", prefabs);
        // Set writes the Head's public float fields whose names start with Lining, in the order
        // GetFields returns them. It needs at least as many matching fields as values; extra
        // fields keep their values.
        Set(game.PrefabsHead, "Lining", 0.8f, 1.4f, 0.9f, 1.1f, 0.3f, 0.5f);
        Set(game.PrefabsHead, "Connect", 0f, 0.3f, 0.3f, 0.9f, 1.2f, 0.9f, 1.1f);
        game.PrefabsTap = Make<Tap>("Tap", prefabs);
        Temp pulse = Make<Temp>("Pulse", game.PrefabsTap.transform);
        // An empty prefix matches every public float field, so the first six float fields of Temp
        // get these values.
        Set(pulse, "", 0.5f, 1.2f, 0.8f, 1f, 0.3f, 0.5f);

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasScaler), typeof(UIResolution));
        UIManager ui = Make<UIManager>("UIManager", canvas.transform);
        // Fill put every panel under UIManager's own object. This loop moves each public
        // MonoBehaviour field to be a direct child of the canvas, which Player.Show treats as a
        // panel, and leaves only the start panel active.
        foreach (FieldInfo field in typeof(UIManager).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(field => typeof(MonoBehaviour).IsAssignableFrom(field.FieldType)))
        {
            MonoBehaviour panel = (MonoBehaviour)field.GetValue(ui);
            panel.transform.SetParent(canvas.transform, false);
            panel.gameObject.SetActive(panel == ui.UStartPanel);
        }
        foreach (MonoBehaviour panel in new MonoBehaviour[] { ui.UStartPanel, ui.UModePanel, ui.ULevelPanel, ui.UCompletePanel })
        {
            panel.gameObject.AddComponent<Animator>();
        }
        Animator start = ui.UStartPanel.GetComponent<Animator>();
        start.AddEvent("StartToMode", 1f, "Animation_StartToMode_Complete");
        start.AddEvent("ModeToStart", 1f, "Animation_ModeToStartComplete");
        Animator complete = ui.UCompletePanel.GetComponent<Animator>();
        complete.DefaultState = "Show";
        complete.AddEvent("Show", 0.5f, "ShowStar");
        complete.AddEvent("Show", 1f, "ShowAds");

        ModeItem modeItem = Make<ModeItem>("ModeItem", prefabs);
        // Fill made LockRoot and TextNeedStar siblings; nesting the text under the root lets
        // hiding the root hide the text too.
        Nest(modeItem.LockRoot, modeItem.TextNeedStar);
        Nest(modeItem.UnLockRoot, modeItem.Btn);
        ui.UModePanel.PrefabsModeItem = modeItem.gameObject;
        ui.ULevelPanel.PrefabsItem = Make<LevelItem>("LevelItem", prefabs).gameObject;
        TipsItem tipsItem = Make<TipsItem>("TipsItem", prefabs);
        Nest(tipsItem.BuyRoot, tipsItem.TextGoldValue);
        ui.UTipsPanel.PrefabsTipsItem = tipsItem.gameObject;
        ui.UTipsPanel.ListData.Add(Filled(new TipsData { TipsCount = 1, GoldValue = 20 }));
        ui.UTipsPanel.ListData.Add(Filled(new TipsData { TipsCount = 5, GoldValue = 80 }));
        ui.UTipsPanel.ListData.Add(Filled(new TipsData { TipsCount = 1, ads = true }));
        ShopItem shopItem = Make<ShopItem>("ShopItem", prefabs);
        Nest(shopItem.ItemRoot, shopItem.ImageValue, shopItem.TextValue, shopItem.ItemLogo);
        ui.UShopPanel.prefabsShopItem = shopItem.gameObject;
        ui.UShopPanel.ListData.Add(Filled(new ShopData { GoldValue = 100, productId = "coins_100" }));
        ui.UShopPanel.ListData.Add(Filled(new ShopData { GoldValue = 500, productId = "coins_500" }));
        ui.UShopPanel.ListData.Add(Filled(new ShopData { RemoveAds = true, productId = "remove_ads" }));
        // AdsMoneyRoot is a GameObject, so its transform is passed as a part. The next line nests
        // AdsMoney inside it, giving ShowMoneyRoot, then AdsMoneyRoot, then AdsMoney.
        Nest(ui.UCompletePanel.ShowMoneyRoot, ui.UCompletePanel.CurrentMoney, ui.UCompletePanel.AdsMoneyRoot.transform);
        Nest(ui.UCompletePanel.AdsMoneyRoot, ui.UCompletePanel.AdsMoney);
        FacePanel face = ui.UFacePanel;
        Nest(face.LockRoot, face.ModeLock.transform, face.GoldLock.transform, face.StarLock.transform);
        Nest(face.ModeLock, face.ModeImage);
        Nest(face.GoldLock, face.TextUnlockGold);
        Nest(face.StarLock, face.TextUnlockStar);
        UnlockPanel unlock = ui.UUnlockPanel;
        // The Button that Fill created has no listeners, so the close handler is wired here.
        unlock.BtnClose.onClick.AddListener(unlock.onClickClose);
        Nest(unlock.UnlockRoleRoot, unlock.NameImage, unlock.RoleARoot.transform, unlock.RoleBRoot.transform, unlock.MaskLight);
        Nest(unlock.UnlockModeRoot, unlock.ModeLogo, unlock.ModeMiddle);
        Nest(unlock.GetTipsRoot, unlock.TipsLogo, unlock.TextTips, unlock.GetText.transform);
        Nest(unlock.GetGoldRoot, unlock.GoldRoot.transform, unlock.TextGold);
        Make<UInputMask>("UInputMask", canvas.transform);
        Make<DebugRoot>("DebugRoot", canvas.transform);
        Make<TestManager>("TestManager", canvas.transform);

        Make<Bg1Manager>("Background");
        OffsetScene scenery = Make<OffsetScene>("Scenery");
        scenery.Speed = 0.5f;
        // Three 1920 by 1080 sprites, Part0 to Part2, go to OffsetScene in that order.
        for (int i = 0; i < 3; i++)
        {
            SpriteRenderer part = Child("Part" + i, scenery.transform).AddComponent<SpriteRenderer>();
            part.sprite = new Sprite(new Rect(0, 0, 1920, 1080));
            scenery.ListObject.Add(part);
        }
    }

    private static AdsConfigure AdsConfig(AdsType type, float interval, AdsBase provider)
    {
        // Every ad slot uses the Turn show type and holds exactly one provider.
        AdsConfigure config = new AdsConfigure { AdType = type, ShowType = AdsShowType.Turn, ShowInterval = interval };
        config.ListAds.Add(provider);
        return config;
    }

    private static ModeConfigure ModeConfig(Mode mode, int count, bool levelLock, int unlockStar, int gold)
    {
        // Filled gives the mode's empty sprite fields blank sprites. With no parent, it creates no
        // child objects.
        return Filled(new ModeConfigure { mode = mode, FilePath = "Level/" + mode + "/", LevelCount = count, LevelLock = levelLock, LevelUnlockStar = unlockStar, WinGold = gold });
    }

    /// <summary>Sets the float fields whose names start with prefix, in declaration order.</summary>
    private static void Set(object target, string prefix, params float[] values)
    {
        // GetFields() returns public fields only, inherited ones included, and the prefix test is
        // case-sensitive.
        FieldInfo[] fields = target.GetType().GetFields().Where(field => field.FieldType == typeof(float) && field.Name.StartsWith(prefix)).ToArray();
        for (int i = 0; i < values.Length; i++)
        {
            fields[i].SetValue(target, values[i]);
        }
    }

    /// <summary>Puts parts under the object that shows and hides them.</summary>
    private static void Nest(GameObject root, params Component[] parts)
    {
        foreach (Component part in parts)
        {
            // SetParent with false keeps the part's local position, rotation and scale rather than
            // its world ones.
            part.transform.SetParent(root.transform, false);
        }
    }

    private static GameObject Child(string name, Transform parent)
    {
        // Every created object gets a RectTransform so it can sit under the canvas. A null parent
        // leaves it at the scene root.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    private static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = Child(name, parent);
        T component = go.AddComponent<T>();
        Fill(component, go.transform);
        return component;
    }

    private static T Filled<T>(T target)
    {
        Fill(target, null);
        return target;
    }

    /// <summary>
    /// Gives every empty inspector reference a blank part: a sprite, or a child object holding the
    /// component asked for (itself filled). Prefabs and [HideInInspector] fields are left alone.
    /// </summary>
    private static void Fill(object target, Transform parent)
    {
        foreach (FieldInfo field in Engine.SerializedFields(target.GetType()))
        {
            Type type = field.FieldType;
            // A field already holding a value keeps it, so field initialisers and earlier
            // assignments survive. The Prefab test ignores case, so prefabsShopItem is skipped
            // too.
            if (field.GetValue(target) != null || field.IsDefined(typeof(HideInInspector)) || field.Name.StartsWith("Prefab", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            if (type == typeof(Sprite))
            {
                // Sprites are made even with no parent; they are all that Filled data objects
                // receive.
                field.SetValue(target, new Sprite(new Rect(0, 0, 400, 200)));
            }
            else if (type == typeof(GameObject) && parent != null)
            {
                // GameObject and component fields need a parent to hold the new child, so data
                // objects filled with a null parent get none.
                field.SetValue(target, Child(field.Name, parent));
            }
            else if (typeof(Component).IsAssignableFrom(type) && parent != null)
            {
                GameObject child = Child(field.Name, parent);
                // A Transform field takes the child's own transform, since every object already
                // has one. Any other component type is added to the new child.
                object part = typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
                field.SetValue(target, part);
                // Only the game's own types, those in Configure's assembly, are filled
                // recursively. A UI Button or Text gets its child object, but its own fields stay
                // as they are.
                if (type.Assembly == typeof(Configure).Assembly)
                {
                    Fill(part, child.transform);
                }
            }
        }
    }

    private static void Override(string item)
    {
        // Splits on the first equals sign only, so a value may contain '='.
        // 'OffsetScene.Speed=0.25' gives type OffsetScene, field Speed and text 0.25.
        string[] parts = item.Split('=', 2);
        string[] names = parts[0].Split('.');
        // Takes the first component with that simple type name on any object, active or not. With
        // several instances, only the first in AllObjects order changes.
        Component component = Engine.AllObjects().SelectMany(go => go.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == names[0]);
        FieldInfo field = component?.GetType().GetField(names[1]);
        // An unknown type, a missing public field or a missing value all end in ArgumentException.
        if (field == null || parts.Length < 2)
        {
            throw new ArgumentException("no inspector value " + item);
        }
        // Player.Convert parses enums by name and other types with the invariant culture, so 0.25
        // reads as a float on any locale.
        field.SetValue(component, Player.Convert(parts[1], field.FieldType));
    }
}
