/*
 * The assets that the engine would load before any scene: the Variable_*, Manager_*, Holder_Haptic
 * and JalvaTixSettings objects (with the default cohort), the placeholder shape meshes (a sphere
 * of evenly spread points and a cube's surface grid), the colour-scheme materials named after
 * their colour, blank sprites, and the prefabs of the balls, particles, list buttons and level dots.
 */
using System.Collections.Generic;
using Juicy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every shared asset in code and stores it in static fields that GameScene.Build reads
/// through the alias A, so this Build must run first. The order inside Build matters: variables and
/// events come first because managers, skins, shapes, the save list and the ball prefab keep
/// references to them, and blankSprite, the colour schemes and finishMaterial must exist before
/// SkinBall, BallPrefab and UIImage read them. ScriptableObjects are made with CreateInstance
/// rather than loaded, and the Variable helpers call OnAfterDeserialize themselves after setting
/// InitValue.
/// </summary>
public static class GameAssets
{
    /// <summary>
    /// Layer index used for the ball prefab; the masks built from it are 1 &lt;&lt; 8 = 256 in
    /// BallPrefab and in GameScene's Raycaster and PlayerClick.
    /// </summary>
    public const int BallLayer = 8;
    /// <summary>
    /// Radius of the ball prefab's SphereCollider.
    /// </summary>
    public const float BallRadius = 0.18f;

    /// <summary>
    /// Each variable's asset name and variableName is the string passed to Int or Bool in Build,
    /// not the field name (uiRaycast is "UIRaycast").
    /// </summary>
    public static Variable_Int playerLevel, coins, totalScore, skinChoice, lastShape, timerTime, dayTime, rewardSkin;
    public static Variable_Int gamesCounter, nbOfLevelParts, currentScore, ballCounter, chestBallCounter, bossMode;
    public static Variable_Int[] skinPrices;
    public static Variable_Bool[] shapeUnlocks;
    public static Variable_Bool hasBeenx4costed, playerCanPlay, uiRaycast, isChestEnding, skipFlag, shapeListFlag, instaFlag, x4CostFlag, specialSkinFlag, displayBuyNoAd;
    public static Variable_Float percentCompletion;
    public static Variable_Event onClick, fallEvent;

    public static Manager_PlayerInfo playerInfo;
    public static Manager_Savable savable;
    public static Manager_Skin skins;
    public static Manager_Shape shapes;
    public static Holder_Haptic collideHaptic, victoryHaptic, failHaptic;
    public static JalvaTixSettings settings;

    public static Mesh sphereMesh, cubeMesh;
    public static ColorScheme[] colorSchemes;
    public static ColorScheme bossScheme;
    public static Material finishMaterial;

    public static UnitScript ballPrefab;
    public static ParticleSystem psSplash, psSplashFinish, psClick;
    public static GameObject psVictory;
    public static UI_Button_Skin skinButtonPrefab;
    public static UI_Button_Shape shapeButtonPrefab;
    public static Image levelDotPrefab, levelDestPrefab;
    public static Sprite blankSprite;

    /// <summary>
    /// Setting names shared by the default cohort below and the Cohort_* behaviours in GameScene,
    /// which look their values up by the same strings.
    /// </summary>
    public const string DiffName = "diffstring", MeshListName = "meshlist", BossModeName = "bossmode";
    public const string ChestName = "chestending", SkipName = "skipbutton", ShapesName = "shapelist", InstaName = "instapopup", X4Name = "x4cost", SpecialSkinName = "specialskin";

    public static void Build()
    {
        playerLevel = Int("level", 0);
        coins = Int("coins", 0);
        totalScore = Int("totalScore", 0);
        skinChoice = Int("skinChoice", 0);
        lastShape = Int("lastShape", 0);
        timerTime = Int("timerTime", 0);
        dayTime = Int("dayTime", 0);
        rewardSkin = Int("rewardSkin", 1);
        gamesCounter = Int("gamesCounter", 0);
        nbOfLevelParts = Int("nbOfLevelParts", 3);
        currentScore = Int("currentScore", 0);
        ballCounter = Int("ballCounter", 0);
        chestBallCounter = Int("chestBallCounter", 0);
        bossMode = Int("bossMode", 3);
        // Four prices give skinPrice0 to skinPrice3; the skin loop indexes skinPrices only for its
        // first four skins.
        int[] prices = { 0, 2, 3, 5 };
        skinPrices = new Variable_Int[prices.Length];
        for (int i = 0; i < prices.Length; i++) skinPrices[i] = Int("skinPrice" + i, prices[i]);
        hasBeenx4costed = Bool("hasBeenx4costed", false);
        playerCanPlay = Bool("playerCanPlay", true);
        uiRaycast = Bool("UIRaycast", true);
        isChestEnding = Bool("isChestEnding", false);
        skipFlag = Bool("skipFlag", true);
        shapeListFlag = Bool("shapeListFlag", true);
        instaFlag = Bool("instaFlag", true);
        x4CostFlag = Bool("x4CostFlag", false);
        specialSkinFlag = Bool("specialSkinFlag", false);
        displayBuyNoAd = Bool("displayBuyNoAd", false);
        // There is no Float helper, so the same three steps as Int are done inline: name,
        // variableName, then OnAfterDeserialize.
        percentCompletion = ScriptableObject.CreateInstance<Variable_Float>();
        percentCompletion.name = percentCompletion.variableName = "percentCompletion";
        percentCompletion.OnAfterDeserialize();
        // The two events get only an asset name; they are shared by every ball prefab copy,
        // PlayerClick and Phase_Manager.
        onClick = ScriptableObject.CreateInstance<Variable_Event>();
        onClick.name = "onClick";
        fallEvent = ScriptableObject.CreateInstance<Variable_Event>();
        fallEvent.name = "fallEvent";

        // Three separate instances, so each can be referenced on its own, although each one's
        // PlayHaptic calls Handheld.Vibrate.
        collideHaptic = ScriptableObject.CreateInstance<Holder_Haptic>();
        victoryHaptic = ScriptableObject.CreateInstance<Holder_Haptic>();
        failHaptic = ScriptableObject.CreateInstance<Holder_Haptic>();

        // Must come before UIImage at the end of Build, which copies blankSprite into each image.
        blankSprite = Blank("Blank");
        // Only vertices are set, no triangles: 400 points on a unit sphere, and 386 points on a
        // cube surface spanning ±0.8.
        sphereMesh = new Mesh { name = "Sphere", vertices = FibonacciSphere(400, 1f) };
        cubeMesh = new Mesh { name = "Cube", vertices = CubeGrid(4, 0.2f) };

        // Three schemes of four materials each; colorSchemes[0].materialColors[0] ("Red") is the
        // default material for SkinBall and BallPrefab, so this must run before the skin loop.
        colorSchemes = new[]
        {
            Scheme(("Red", 0.9f, 0.2f, 0.2f), ("Blue", 0.2f, 0.4f, 0.9f), ("Yellow", 1f, 0.85f, 0.1f), ("Green", 0.2f, 0.8f, 0.3f)),
            Scheme(("Orange", 1f, 0.55f, 0.1f), ("Purple", 0.6f, 0.3f, 0.8f), ("Cyan", 0.1f, 0.85f, 0.9f), ("Pink", 1f, 0.5f, 0.7f)),
            Scheme(("Lime", 0.6f, 0.95f, 0.2f), ("Navy", 0.1f, 0.15f, 0.5f), ("Magenta", 0.9f, 0.1f, 0.8f), ("Teal", 0.1f, 0.55f, 0.55f)),
        };
        bossScheme = Scheme(("Black", 0.1f, 0.1f, 0.1f), ("White", 0.95f, 0.95f, 0.95f), ("Crimson", 0.6f, 0.05f, 0.15f), ("Silver", 0.7f, 0.7f, 0.75f));
        finishMaterial = Mat("Gold", 1f, 0.8f, 0.2f);

        // The only manager that savable lists; its varToSave is filled further down once every
        // saved variable exists.
        playerInfo = ScriptableObject.CreateInstance<Manager_PlayerInfo>();
        playerInfo.managerName = "PlayerInfo";
        savable = ScriptableObject.CreateInstance<Manager_Savable>();
        savable.canSave = true;
        savable.listOfSavedManagers = new Manager_Behaviour[] { playerInfo };

        // Five skins; the last one is the special reward skin.
        string[] skinNames = { "Classic", "Stripes", "Stars", "Neon", "Insta" };
        var skinData = new Skin_Data[skinNames.Length];
        for (int i = 0; i < skinNames.Length; i++)
        {
            // True only for the last index, 4; that skin uses rewardSkin instead of skinPrices[4],
            // which does not exist since prices has four entries, can't be bought with coins and
            // is shown only through specialSkinFlag.
            bool special = i == skinNames.Length - 1;
            skinData[i] = new Skin_Data
            {
                relatedVar = special ? rewardSkin : skinPrices[i],
                skinSprite = Blank("Skin_" + skinNames[i]),
                ballObject = SkinBall("Ball_" + skinNames[i]),
                nextObject = SkinBall("NextBall_" + skinNames[i]),
                cantBuyWithMoney = special,
                onlyShowVar = special ? specialSkinFlag : null,
            };
        }
        skins = ScriptableObject.CreateInstance<Manager_Skin>();
        skins.listOfAllSkins = skinData;
        skins.playerSkinChoice = skinChoice;
        skins.shouldConvertVar = x4CostFlag;
        skins.hasBeenx4costed = hasBeenx4costed;
        skins.savable = savable;

        // Four shapes alternating the two placeholder meshes; each gets its own unlock Bool named
        // shapeUnlock0 to shapeUnlock3.
        Mesh[] shapeMeshes = { sphereMesh, cubeMesh, sphereMesh, cubeMesh };
        shapeUnlocks = new Variable_Bool[shapeMeshes.Length];
        var shapeData = new Shape_Data[shapeMeshes.Length];
        for (int i = 0; i < shapeMeshes.Length; i++)
        {
            // Only shape 0 starts unlocked (i == 0).
            shapeUnlocks[i] = Bool("shapeUnlock" + i, i == 0);
            shapeData[i] = new Shape_Data { relatedBool = shapeUnlocks[i], skinSprite = Blank("Shape" + i), skinSpriteLocked = Blank("ShapeLocked" + i), relatedMesh = shapeMeshes[i] };
        }
        shapes = ScriptableObject.CreateInstance<Manager_Shape>();
        shapes.listOfAllShapes = shapeData;
        shapes.playerLastShape = lastShape;

        // Saved variables in this order: five Ints, four skin prices, four shape unlocks, then
        // four more, 17 in all.
        var saved = new List<Variables_Behaviour> { playerLevel, coins, totalScore, skinChoice, lastShape };
        saved.AddRange(skinPrices);
        saved.AddRange(shapeUnlocks);
        saved.AddRange(new Variables_Behaviour[] { hasBeenx4costed, timerTime, dayTime, rewardSkin });
        playerInfo.varToSave = saved.ToArray();

        // The default cohort holds one entry per setting name above plus a background colour; it
        // becomes the library's static Settings.
        settings = ScriptableObject.CreateInstance<JalvaTixSettings>();
        var cohort = new Cohort();
        cohort.strings.Add(new CohortSetting_String(DiffName, "nbball:20|||"));
        cohort.ints.Add(new CohortSetting_Int(MeshListName, 0));
        cohort.ints.Add(new CohortSetting_Int(BossModeName, 3));
        cohort.bools.Add(new CohortSetting_Bool(ChestName, false));
        cohort.bools.Add(new CohortSetting_Bool(SkipName, true));
        cohort.bools.Add(new CohortSetting_Bool(ShapesName, true));
        cohort.bools.Add(new CohortSetting_Bool(InstaName, true));
        cohort.bools.Add(new CohortSetting_Bool(X4Name, false));
        cohort.bools.Add(new CohortSetting_Bool(SpecialSkinName, true));
        cohort.colors.Add(new CohortSetting_Color("Background", new Color(0.2f, 0.3f, 0.5f)));
        settings.DefaultCohort = cohort;
        JalvaTix.Settings = settings;

        // Prefabs come last because they use currentScore, onClick, fallEvent, the materials and
        // blankSprite built above.
        ballPrefab = BallPrefab();
        psSplash = Particles("Splash");
        psSplashFinish = Particles("SplashFinish");
        psClick = Particles("Click");
        psVictory = Particles("Confetti").gameObject;
        skinButtonPrefab = SkinButtonPrefab();
        shapeButtonPrefab = ShapeButtonPrefab();
        levelDotPrefab = UIImage("Dot", null, 25);
        levelDestPrefab = UIImage("Dest", null, 40);
    }

    /// <summary>
    /// Creates the variable, uses name as both asset name and variableName, sets InitValue and then
    /// runs OnAfterDeserialize as the engine would after loading the asset.
    /// </summary>
    static Variable_Int Int(string name, int init)
    {
        var v = ScriptableObject.CreateInstance<Variable_Int>();
        v.name = v.variableName = name;
        v.InitValue = init;
        v.OnAfterDeserialize();
        return v;
    }

    static Variable_Bool Bool(string name, bool init)
    {
        var v = ScriptableObject.CreateInstance<Variable_Bool>();
        v.name = v.variableName = name;
        v.InitValue = init;
        v.OnAfterDeserialize();
        return v;
    }

    /// <summary>
    /// Creates a fresh 4x4 texture per call and a sprite covering all of it with a centred pivot,
    /// so every blank sprite has its own texture.
    /// </summary>
    public static Sprite Blank(string name)
    {
        var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>
    /// Material on the built-in Standard shader, named after its colour.
    /// </summary>
    static Material Mat(string name, float r, float g, float b) => new Material(Shader.Find("Standard")) { name = name, color = new Color(r, g, b) };

    /// <summary>
    /// One material per tuple, in the order given, so materialColors[0] is the first colour listed.
    /// </summary>
    static ColorScheme Scheme(params (string name, float r, float g, float b)[] colors)
    {
        var s = new ColorScheme { materialColors = new Material[colors.Length] };
        for (int i = 0; i < colors.Length; i++) s.materialColors[i] = Mat(colors[i].name, colors[i].r, colors[i].g, colors[i].b);
        return s;
    }

    /// <summary>
    /// Spreads points evenly by stepping y down in equal bands and turning by the golden angle π(3
    /// − √5) ≈ 2.4 rad each step; for count 400, i = 0 gives y = 1 − 1/400 = 0.9975 and i = 399
    /// gives −0.9975, so no point sits exactly on a pole.
    /// </summary>
    static Vector3[] FibonacciSphere(int count, float radius)
    {
        var points = new Vector3[count];
        float golden = Mathf.PI * (3f - Mathf.Sqrt(5f));
        for (int i = 0; i < count; i++)
        {
            float y = 1f - 2f * (i + 0.5f) / count;
            float r = Mathf.Sqrt(1f - y * y);
            points[i] = new Vector3(r * Mathf.Cos(golden * i), y, r * Mathf.Sin(golden * i)) * radius;
        }
        return points;
    }

    /// <summary>
    /// Walks a (2·half + 1)³ grid and keeps only points with at least one coordinate at ±half; for
    /// half 4 that is 9³ − 7³ = 729 − 343 = 386 points, at step 0.2 reaching ±0.8.
    /// </summary>
    static Vector3[] CubeGrid(int half, float step)
    {
        var points = new List<Vector3>();
        for (int i = -half; i <= half; i++)
            for (int j = -half; j <= half; j++)
                for (int k = -half; k <= half; k++)
                    if (Mathf.Abs(i) == half || Mathf.Abs(j) == half || Mathf.Abs(k) == half)
                        points.Add(new Vector3(i * step, j * step, k * step));
        return points.ToArray();
    }

    /// <summary>
    /// Parents with worldPositionStays false so the new child keeps its local origin under the
    /// parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, params System.Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Root carries PlayerSphereScript and an Animator; the FinishBall child uses finishMaterial
    /// and starts inactive.
    /// </summary>
    static GameObject SkinBall(string name)
    {
        var root = new GameObject(name);
        var sphere = root.AddComponent<PlayerSphereScript>();
        root.AddComponent<Animator>();
        sphere.selfMeshRenderer = Child("Mesh", root, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        sphere.selfMeshRenderer.sharedMaterial = colorSchemes[0].materialColors[0];
        sphere.finishBallGameObject = Child("FinishBall", root, typeof(MeshRenderer));
        sphere.finishBallGameObject.GetComponent<MeshRenderer>().sharedMaterial = finishMaterial;
        sphere.finishBallGameObject.SetActive(false);
        return root;
    }

    /// <summary>
    /// The collider is also the unit's raycastCollider, and ballsToCollide is 256, the ball layer
    /// alone.
    /// </summary>
    static UnitScript BallPrefab()
    {
        var root = new GameObject("Ball") { layer = BallLayer };
        var collider = root.AddComponent<SphereCollider>();
        collider.radius = BallRadius;
        var mesh = Child("Mesh", root, typeof(MeshRenderer));
        mesh.GetComponent<MeshRenderer>().sharedMaterial = colorSchemes[0].materialColors[0];
        var unit = root.AddComponent<UnitScript>();
        unit.raycastCollider = collider;
        unit.ballsToCollide = 1 << BallLayer;
        unit.playerScoreVar = currentScore;
        // Two Listener_Event components on the same ball: onClick calls ResetBall and fallEvent
        // calls CallFallRoutine.
        var reset = root.AddComponent<Listener_Event>();
        reset.eventToListen = onClick;
        reset.eventToCall.AddListener(unit.ResetBall);
        var fall = root.AddComponent<Listener_Event>();
        fall.eventToListen = fallEvent;
        fall.eventToCall.AddListener(unit.CallFallRoutine);
        return unit;
    }

    /// <summary>
    /// Each particle object also gets a TimedDestroyScript with timeToDestroy set to 1.
    /// </summary>
    static ParticleSystem Particles(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<TimedDestroyScript>().timeToDestroy = 1f;
        return go.AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// Square image of side size; with no parent it becomes a root object, as the level dot prefabs
    /// are.
    /// </summary>
    static Image UIImage(string name, GameObject parent, float size, bool raycast = false)
    {
        var go = parent == null ? new GameObject(name, typeof(RectTransform)) : Child(name, parent, typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(size, size);
        var img = go.AddComponent<Image>();
        img.sprite = blankSprite;
        img.raycastTarget = raycast;
        return img;
    }

    /// <summary>
    /// Text never blocks raycasts, so taps reach the button underneath.
    /// </summary>
    static TextMeshProUGUI UIText(string name, GameObject parent, string text)
    {
        var t = Child(name, parent, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    /// <summary>
    /// Two children, Fx0 and Fx1, each with its own Animator.
    /// </summary>
    static GameObject[] Effects(GameObject parent)
    {
        var fx = new GameObject[2];
        for (int i = 0; i < fx.Length; i++)
        {
            fx[i] = Child("Fx" + i, parent, typeof(RectTransform));
            fx[i].AddComponent<Animator>();
        }
        return fx;
    }

    /// <summary>
    /// The 200-unit background image is both the raycast target and the selectedSprite, and its
    /// Button calls OnClickButton.
    /// </summary>
    static UI_Button_Skin SkinButtonPrefab()
    {
        var bg = UIImage("Skin", null, 200, true);
        var skin = bg.gameObject.AddComponent<UI_Button_Skin>();
        skin.selectedSprite = bg;
        skin.skinSprite = UIImage("SkinSprite", bg.gameObject, 150);
        skin.counterText = UIText("Price", bg.gameObject, "");
        skin.specialIcon = UIImage("SpecialIcon", bg.gameObject, 80);
        skin.stateColors = new[] { Color.white, Color.green };
        skin.unlockGrad = new Gradient();
        // Unlock gradient runs from yellow at 0 to grey at 1 at full alpha.
        skin.unlockGrad.SetKeys(new[] { new GradientColorKey(Color.yellow, 0f), new GradientColorKey(Color.grey, 1f) }, new[] { new GradientAlphaKey(1f, 0f) });
        skin.objToEnableOnClick = Effects(bg.gameObject);
        bg.gameObject.AddComponent<Button>().onClick.AddListener(skin.OnClickButton);
        return skin;
    }

    /// <summary>
    /// Built like the skin button, with grey as the second state colour and "?" and "NEW" texts.
    /// </summary>
    static UI_Button_Shape ShapeButtonPrefab()
    {
        var bg = UIImage("Shape", null, 200, true);
        var shape = bg.gameObject.AddComponent<UI_Button_Shape>();
        shape.selectedSprite = bg;
        shape.skinSprite = UIImage("ShapeSprite", bg.gameObject, 150);
        shape.stateColors = new[] { Color.white, Color.grey };
        shape.unlockGrad = new Gradient();
        shape.objToEnableOnClick = Effects(bg.gameObject);
        shape.interDotText = UIText("Locked", bg.gameObject, "?");
        shape.newText = UIText("New", bg.gameObject, "NEW");
        return shape;
    }
}
