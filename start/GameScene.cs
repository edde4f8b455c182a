/*
 * The Game scene: the camera axis and camera, Raycaster, PlayerClick (before the cohort
 * behaviours, which write into it), Phase_Manager, the input, the launcher and the Cohort_*
 * behaviours, then a canvas holding the screens (menu, game, end, shop, shapes, game over), the
 * Instagram pop-up and the loading overlay. The menu panel holds the CanvasDetectRaycast that
 * starts the game on a tap off its UI. The joins between them are UnityEvents, added last.
 */
using JalvaTixSample;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using A = GameAssets;

/// <summary>
/// Wires the scene in three stages driven by the launcher: phase 1 hides every sub-canvas and
/// applies the skin price conversion, phase 2 sets up the shop and shape lists, wakes the
/// special-skin cohort and creates the first level, and phase 3 opens the menu. From there,
/// CanvasDetectRaycast's OnRaycastFalse opens the game screen, fallEvent reaches each ball and
/// Phase_Manager, endGameEvent opens the end screen and nomoreBallsEvent opens game over. The
/// screens don't call each other; they share GameAssets' Variable_* objects, and Listener_Int and
/// Listener_Float components on one Listeners object push changes into the texts and counters.
/// GameAssets.Build must have run first, since every A.* field read here is set there.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Screen holders filled by Sub's out parameter; Holder_UIScene keeps one static current
    /// screen, so opening any of these closes the one opened before.
    /// </summary>
    public static Holder_UIScene menu, game, end, shop, shapes, gameOver;

    public static void Build()
    {
        // The camera is a child of the axis at local z −4.6, so turning the axis swings the camera
        // around the axis's position.
        var axis = new GameObject("CameraAxis").transform;
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.SetParent(axis, false);
        cam.transform.localPosition = new Vector3(0, 0, -4.6f);
        cam.AddComponent<Camera>().fieldOfView = 60;
        cam.AddComponent<CameraReadDepth>();
        new GameObject("PlayerInput").AddComponent<Manager_PlayerInput>();

        var ray = new GameObject("Raycaster").AddComponent<Raycaster>();
        ray.playerLevel = A.playerLevel;
        ray.gamePhase = A.gamesCounter;
        ray.nbOfLevelParts = A.nbOfLevelParts;
        // 1 << 8 = 256, the ball layer alone.
        ray.collideMask = 1 << A.BallLayer;
        ray.baseColorObject = A.ballPrefab;
        ray.finishBallMaterial = A.finishMaterial;
        ray.meshList = new[] { A.sphereMesh, A.cubeMesh };
        ray.colorSchemes = A.colorSchemes;
        ray.bossColorScheme = A.bossScheme;
        // Each Diff is baseLevel then three colour counts: levels from 0 use 2, 2, 3; from 2 use
        // 3, 3, 4; from 5 use 4, 4, 4.
        ray.listOfDiffGroup = new[] { Diff(0, 2, 2, 3), Diff(2, 3, 3, 4), Diff(5, 4, 4, 4) };
        // Each Patch is colour count, patch count and patch size, e.g. 2 colours in 6 patches of
        // 0.5.
        ray.listOfPatchSize = new[] { Patch(2, 6, 0.5f), Patch(3, 9, 0.45f), Patch(4, 12, 0.4f) };
        ray.shapeParent = new GameObject("Shape").transform;
        ray.cameraAxis = axis;
        ray.bossMode = A.bossMode;

        // The chest starts inactive at (0, −2, 0); PlayerClick is its only holder here.
        var chest = new GameObject("Chest");
        chest.transform.position = new Vector3(0, -2, 0);
        chest.SetActive(false);
        var click = new GameObject("PlayerClick").AddComponent<PlayerClick>();
        // 20 balls per level, with 5 more given through additionalBalls.
        click.numberOfBallsForPlayer = 20;
        click.additionalBalls = 5;
        click.currentPercentCompletion = A.percentCompletion;
        click.currentBallCounter = A.ballCounter;
        click.playerCanPlay = A.playerCanPlay;
        click.managerSkin = A.skins;
        click.psSplash = A.psSplash;
        click.psSplashFinish = A.psSplashFinish;
        click.psClick = A.psClick;
        click.raycastMask = 1 << A.BallLayer;
        click.onClick = A.onClick;
        click.fallEvent = A.fallEvent;
        click.CameraAxis = axis;
        click.collideHaptic = A.collideHaptic;
        click.chestObject = chest;
        click.isChestEnding = A.isChestEnding;
        click.chestBallCounter = A.chestBallCounter;

        var phase = new GameObject("PhaseManager").AddComponent<Phase_Manager>();
        phase.gamesCounter = A.gamesCounter;
        phase.numberOfLevelParts = A.nbOfLevelParts;
        phase.currentScore = A.currentScore;
        phase.totalScore = A.totalScore;
        phase.remainingBalls = A.ballCounter;
        phase.playerCoin = A.coins;
        phase.savable = A.savable;
        // fallEvent reaches Phase_Manager.GameTransition here and, through BallPrefab's listener,
        // every ball's CallFallRoutine.
        var transition = phase.gameObject.AddComponent<Listener_Event>();
        transition.eventToListen = A.fallEvent;
        transition.eventToCall.AddListener(phase.GameTransition);

        var launcher = new GameObject("Launcher").AddComponent<InGame_Launcher>();
        launcher.managerSavable = A.savable;

        // Each cohort behaviour is bound by a GameAssets name constant, which must match the
        // default cohort's entry.
        var cohorts = new GameObject("Cohorts");
        cohorts.AddComponent<Cohort_ManageDiff>();
        var meshes = cohorts.AddComponent<Cohort_MeshList>();
        meshes.remoteName = A.MeshListName;
        meshes.raycasterToModify = ray;
        // Five mesh lists for the Raycaster; MeshListName's default in the cohort is 0.
        meshes.meshList0 = new[] { A.sphereMesh, A.cubeMesh };
        meshes.meshList1 = new[] { A.cubeMesh, A.sphereMesh };
        meshes.meshList2 = new[] { A.sphereMesh };
        meshes.meshList3 = new[] { A.cubeMesh };
        meshes.meshList4 = new[] { A.sphereMesh, A.sphereMesh, A.cubeMesh };
        var boss = cohorts.AddComponent<Cohort_ScriptableInt>();
        boss.intName = A.BossModeName;
        boss.variableIntToSet = A.bossMode;
        CohortBool(cohorts, A.ChestName, A.isChestEnding);
        CohortBool(cohorts, A.SkipName, A.skipFlag);
        CohortBool(cohorts, A.ShapesName, A.shapeListFlag);
        CohortBool(cohorts, A.InstaName, A.instaFlag);
        CohortBool(cohorts, A.X4Name, A.x4CostFlag);
        // Kept inactive until launcher phase 2 activates it, after ballList.SetupSub has run,
        // since its invokeOnChange asks the shop for new buttons.
        var specialCohort = new GameObject("CohortSpecialSkin");
        specialCohort.SetActive(false);
        var special = CohortBool(specialCohort, A.SpecialSkinName, A.specialSkinFlag);

        // Root canvas at 1080x1920; every screen and the overlays are its children.
        var canvas = Rect("Canvas", null, 0, 0, 1080, 1920);
        canvas.gameObject.AddComponent<Canvas>();
        var listeners = new GameObject("Listeners");
        listeners.transform.SetParent(canvas, false);

        // Sub creates a holder named with "Screen" in place of "Panel" (MenuPanel under
        // MenuScreen) and returns the panel's component.
        var menuSub = Sub<UI_SubCanvas>("MenuPanel", canvas, out menu);
        var gameSub = Sub<UI_SubCanvas>("GamePanel", canvas, out game);
        var endSub = Sub<UI_SubCanvas>("EndPanel", canvas, out end);
        var ballList = Sub<UI_BallList>("ShopPanel", canvas, out shop);
        var shapeList = Sub<UI_ShapeList>("ShapesPanel", canvas, out shapes);
        var goRoutine = Sub<UI_GameOverRoutine>("GameOverPanel", canvas, out gameOver);
        var skipTimer = new GameObject("SkipTimer").AddComponent<UI_TimedSkipButton>();
        skipTimer.transform.SetParent(canvas, false);
        var gameCenter = new GameObject("GameCenter").AddComponent<GameCenterScript>();
        gameCenter.transform.SetParent(canvas, false);

        var m = menuSub.transform;
        menuSub.gameObject.AddComponent<Canvas>();
        menuSub.gameObject.AddComponent<GraphicRaycaster>();
        menuSub.gameObject.AddComponent<EventSystem>();
        // The menu panel has its own Canvas, GraphicRaycaster and EventSystem, and
        // CanvasDetectRaycast reads uiRaycast.
        var detect = menuSub.gameObject.AddComponent<CanvasDetectRaycast>();
        detect.UIRaycast = A.uiRaycast;
        // plusUn true makes the text start at "Level 1" rather than "Level 0".
        var menuLevel = IntText("MenuLevel", m, "Level {0}", 0, 820, true);
        var tuto = Rect("Tuto", m, 0, 600, 800, 200).gameObject;
        ray.tutoParent = tuto;
        ray.tutoText = Txt("TutoText", tuto.transform, "Tap the shape to throw the ball!", 0, 0).gameObject;
        ray.bossTutoText = Txt("BossTutoText", tuto.transform, "Boss level: one part, new colours!", 0, 0).gameObject;
        // Listeners run in order added: uiRaycast is cleared before InvokeOnDown fires.
        Btn("Play", m, "Play", 0, -600, () => A.uiRaycast.State(false), detect.InvokeOnDown);
        Btn("Shop", m, "Shop", -300, -800, shop.OpenScene);
        var newMenu = Img("NewMenu", m, -180, -740, 60, 60).gameObject;
        var popup = Rect("SettingsPopUp", m, 390, 820, 150, 150).gameObject.AddComponent<UI_Element_PopUp>();
        popup.minR = 10;
        popup.maxR = 60;
        popup.baseButt = Btn("Settings", popup.transform, "Settings", 0, 0, popup.SelectRoutine);
        popup.vertGroup = Rect("SettingsGroup", popup.transform, 0, -140, 300, 600).gameObject.AddComponent<VerticalLayoutGroup>();
        // Sub-buttons get a null label, so no text child, and sit 130 units apart; only Ranking
        // gets a click call here.
        var subButtons = new[]
        {
            Btn("RestorePurchases", popup.vertGroup.transform, null, 0, 0),
            Btn("RemoveAds", popup.vertGroup.transform, null, 0, -130),
            Btn("Privacy", popup.vertGroup.transform, null, 0, -260),
            Btn("Ranking", popup.vertGroup.transform, null, 0, -390, gameCenter.ShowLeaderboard),
        };
        subButtons[0].gameObject.AddComponent<JuicyExtend_RetrieveButton>();
        subButtons[1].gameObject.AddComponent<Button_RemoveAds>();
        subButtons[2].gameObject.AddComponent<Button_ShowPrivacySettings>();
        gameCenter.rankingButton = new[] { subButtons[3].gameObject };
        popup.arrayOfSubButts = subButtons;
        popup.arrayOfSprites = new Image[subButtons.Length];
        popup.arrayOfSprites2 = new Image[subButtons.Length];
        // Each sub-button starts non-interactable with its background and icon images disabled.
        for (int i = 0; i < subButtons.Length; i++)
        {
            subButtons[i].interactable = false;
            popup.arrayOfSprites[i] = subButtons[i].GetComponent<Image>();
            popup.arrayOfSprites2[i] = Img(subButtons[i].name + "Icon", subButtons[i].transform, -110, 0, 50, 50);
            popup.arrayOfSprites[i].enabled = popup.arrayOfSprites2[i].enabled = false;
        }

        var g = gameSub.transform;
        gameSub.gameObject.AddComponent<Animator>();
        // The game panel's Animator is the one Phase_Manager closes.
        phase.animatorToClose = gameSub.GetComponent<Animator>();
        var score = IntText("Score", g, "Score {0}", 0, 880);
        var level = IntText("Level", g, "Level {0}", 0, 800, true);
        var counter = Rect("LevelCounter", g, 0, 720, 400, 60).gameObject.AddComponent<UI_LevelCounter>();
        counter.parentRT = Rect("LevelDots", counter.transform, -90, 0, 10, 10);
        counter.bossImage = Img("Boss", counter.transform, 0, 0, 80, 80).gameObject;
        counter.bossImage.SetActive(false);
        counter.levelTextObj = level.gameObject;
        counter.levelImage = A.levelDotPrefab;
        counter.destImage = A.levelDestPrefab;
        counter.activeColors = new[] { Color.green, Color.grey };
        counter.numberOfLevelParts = A.nbOfLevelParts;
        counter.currentPhase = A.gamesCounter;
        counter.bossMode = A.bossMode;
        // Percentage text, 200 wide, beside a 500x30 progress bar holding a reflection and a
        // target marker.
        var percent = Txt("Percent", g, "0%", 380, 640, 200).gameObject.AddComponent<ConvertFloatToText>();
        percent.ballCounter = A.ballCounter;
        percent.progressBar = Img("ProgressBar", g, 0, 640, 500, 30);
        percent.baseProgressColor = Color.white;
        percent.fullProgressColor = Color.green;
        percent.reflet = Img("Reflet", percent.progressBar.transform, 0, 0, 500, 30).gameObject;
        percent.targetObject = Img("Target", percent.progressBar.transform, 0, -100, 20, 20).gameObject;
        percent.victoryText = Txt("Victory", g, "Success!", 0, 520).gameObject;
        percent.victoryText.SetActive(false);
        // Child of the victory text, so it is hidden and shown with it.
        percent.ballCounterImage = Txt("BallsBonus", percent.victoryText.transform, "", 0, -90).gameObject;
        percent.finishBallText = Txt("FinishText", percent.reflet.transform, "Tap to throw the finishing ball!", 0, -1100).gameObject;
        percent.psToPlay = A.psVictory;
        percent.victoryHaptic = A.victoryHaptic;
        var ballsLeft = IntText("BallsLeft", g, "{0} balls", -360, -820);
        var indicator = Rect("NextBallIndicator", g, 0, 0, 10, 10).gameObject.AddComponent<NextBallIndicatorScript>();
        var nextIcon = Img("NextBallIcon", indicator.transform, -350, 600, 60, 60);
        indicator.selfGO = nextIcon.gameObject;
        indicator.selfRectTransform = (RectTransform)nextIcon.transform;
        // The next-ball icon starts hidden; the indicator holds its object and RectTransform.
        nextIcon.gameObject.SetActive(false);
        skipTimer.cohort_Skip = A.skipFlag;
        skipTimer.buttonToEnable = Btn("Skip", g, "Skip level", 360, -820, skipTimer.ShowReward).gameObject;
        // Hidden at start; PlayerClick is handed it, and chestBallCounter updates it below.
        var chestText = IntText("ChestText", g, "{0} balls in the chest", 0, -400);
        chestText.gameObject.SetActive(false);
        click.chestTextToShow = chestText.gameObject;

        var e = endSub.transform;
        var endCoins = IntText("EndCoins", e, "Coins {0}", 0, 820);
        var endTitle = Txt("EndTitle", e, "Level complete!", 0, 700).gameObject;
        var endRemoveAds = Btn("EndRemoveAds", e, "No Ads", 0, 560).gameObject;
        endRemoveAds.AddComponent<Button_RemoveAds>();
        // Chooses between the No Ads button and the title, driven by displayBuyNoAd.
        var checkNext = endSub.gameObject.AddComponent<UICheckIfDisplayNext>();
        checkNext.displayBuyNoAd = A.displayBuyNoAd;
        checkNext.displayIfTrue = endRemoveAds;
        checkNext.displayIfFalse = endTitle;
        var chestScript = Rect("ChestRewards", e, 0, -420, 600, 160).gameObject.AddComponent<UI_Endgame_ChestScript>();
        chestScript.gameObject.AddComponent<Animator>();
        chestScript.convToTextCoinsConverted = IntText("ChestCoins", chestScript.transform, "+{0} coins", 0, 40);
        chestScript.convToText = IntText("ChestX3", chestScript.transform, "x3: {0}", 0, -40);
        chestScript.listOfObjects = new[] { chestScript.convToTextCoinsConverted.gameObject, chestScript.convToText.gameObject };
        chestScript.remainingBalls = A.ballCounter;
        chestScript.collectedBalls = A.chestBallCounter;
        chestScript.playerCoin = A.coins;
        // Next gets no call here; the restart list is added to its onClick near the end.
        var next = Btn("Next", e, "Next", 0, -600);
        chestScript.buttToDisable = next;
        Btn("EndShop", e, "Shop", -300, -800, shop.OpenScene);
        var newEnd = Img("NewEnd", e, -180, -740, 60, 60).gameObject;
        // Opens the shapes screen, then calls CloseButtonsToClose; shapeListFlag decides through
        // showShapes whether the button shows.
        var shapesButton = Btn("Shapes", e, "Shapes", 300, -800, shapes.OpenScene, shapeList.CloseButtonsToClose).gameObject;
        var showShapes = endSub.gameObject.AddComponent<UI_ShowStateVar>();
        showShapes.stateVar = A.shapeListFlag;
        showShapes.gameObjectToShow = shapesButton;
        showShapes.ShowWhenBoolIs = true;

        var s = ballList.transform;
        Img("ShopBackground", s, 0, 0, 1080, 1920, true);
        ballList.playerCanPlay = A.playerCanPlay;
        // Scroll's out parameter writes the content rect straight into ballList.skinListRect.
        ballList.scrollableList = Scroll("SkinScroll", s, out ballList.skinListRect);
        ballList.managerSkin = A.skins;
        ballList.playerSkinChoice = A.skinChoice;
        ballList.playerCoinText = Txt("ShopCoins", s, "0", 0, 850);
        ballList.buttSkinPrefab = A.skinButtonPrefab;
        ballList.playerCoinVar = A.coins;
        ballList.gamePhaseVar = A.gamesCounter;
        ballList.newIcon = new[] { newMenu, newEnd };
        // Its label is "" rather than null, so a text child exists for GetComponentInChildren
        // below.
        ballList.butt_Rewarded_Compo = Btn("RewardedBall", s, "", 0, -650, ballList.ShowReward);
        ballList.butt_Rewarded = ballList.butt_Rewarded_Compo.gameObject;
        ballList.textOfButt = ballList.butt_Rewarded.GetComponentInChildren<TextMeshProUGUI>();
        ballList.rewardedIcon = Img("RewardedIcon", ballList.butt_Rewarded.transform, -130, 0, 50, 50);
        ballList.butt_Rewarded.SetActive(false);
        ballList.timerTime = A.timerTime;
        ballList.dayTime = A.dayTime;
        ballList.menuScene = menu;
        ballList.endScene = end;
        Btn("ShopBack", s, "Back", 0, -850, ballList.BackTypeButton, ballList.CheckNewIcon);

        var sh = shapeList.transform;
        Img("ShapesBackground", sh, 0, 0, 1080, 1920, true);
        shapeList.shapeListBool = A.shapeListFlag;
        shapeList.buttToHide = new[] { shapesButton };
        shapeList.playerCanPlay = A.playerCanPlay;
        shapeList.scrollableList = Scroll("ShapeScroll", sh, out shapeList.skinListRect);
        shapeList.managerShape = A.shapes;
        shapeList.buttShapePrefab = A.shapeButtonPrefab;
        // Back from shapes always returns to the end screen.
        Btn("ShapesBack", sh, "Back", 0, -850, end.OpenScene);

        var o = goRoutine.transform;
        Img("GameOverBackground", o, 0, 0, 1080, 1920, true);
        Txt("GameOverText", o, "Out of balls!", 0, 500);
        goRoutine.gameOverFill = Img("GameOverRing", o, 0, 250, 200, 200);
        goRoutine.okButt = Btn("Ok", o, "Continue", 0, -500, goRoutine.ShowReward).gameObject;
        goRoutine.noButt = Btn("No", o, "No thanks", 0, -700, goRoutine.GameOverNo).gameObject;
        // Retry and No both call GameOverNo, which leads to the same restart list.
        goRoutine.retryButt = Btn("Retry", o, "Retry", 0, -600, goRoutine.GameOverNo).gameObject;
        goRoutine.okButt.SetActive(false);
        goRoutine.noButt.SetActive(false);
        goRoutine.retryButt.SetActive(false);
        goRoutine.playerScore = A.currentScore;
        goRoutine.playerLevel = A.playerLevel;
        goRoutine.nbOfLevelParts = A.nbOfLevelParts;
        goRoutine.gamesCounter = A.gamesCounter;
        goRoutine.playerCanPlay = A.playerCanPlay;
        goRoutine.failHaptic = A.failHaptic;

        // The panel is a separate child of the canvas, not of the pop-up object, and starts
        // inactive.
        var insta = new GameObject("InstaPopUp").AddComponent<PopUp_Insta>();
        insta.transform.SetParent(canvas, false);
        insta.thisPanel = Img("InstaPanel", canvas, 0, 0, 1080, 1920, true).gameObject;
        insta.selfAnim = insta.thisPanel.AddComponent<Animator>();
        Txt("InstaText", insta.thisPanel.transform, "Follow us on Instagram to get a special ball!", 0, 300);
        insta.instaButt = Btn("Insta", insta.thisPanel.transform, "Instagram", 0, -400, insta.SendToInstagram);
        insta.closeButt = Btn("InstaClose", insta.thisPanel.transform, "Close", 0, -600, insta.InstaClose);
        insta.thisPanel.SetActive(false);
        insta.instaURL = "https://www.instagram.com/";
        insta.showVar = A.instaFlag;
        insta.playerLevel = A.playerLevel;
        insta.startLevel = 1;
        insta.repeatLevel = 2;
        insta.rewardSkin = A.rewardSkin;
        insta.savable = A.savable;
        insta.relatedShop = ballList;
        insta.shopScene = shop;
        insta.endGamePopup = true;
        // The shop gets the pop-up back so each can reach the other.
        ballList.instaPopup = insta;

        // Added after every screen, so it draws on top, and as a full-size raycast target it stops
        // taps reaching screens beneath while it is active.
        var loading = Img("Loading", canvas, 0, 0, 1080, 1920, true);
        loading.gameObject.AddComponent<UI_LoadingScreen>();
        Txt("LoadingText", loading.transform, "Loading...", 0, 0);

        // One listener component per variable, all on the Listeners object.
        OnFloat(listeners, A.percentCompletion, percent.UpdatePercent);
        OnInt(listeners, A.ballCounter, ballsLeft.SetBall);
        OnInt(listeners, A.currentScore, score.SetBall);
        // playerLevel drives both the game and the menu level texts.
        OnInt(listeners, A.playerLevel, level.SetBall, menuLevel.SetBall);
        // The new value is ignored; the counter rebuilds its dots from nbOfLevelParts itself.
        OnInt(listeners, A.nbOfLevelParts, _ => counter.CreateLevelImages());
        OnInt(listeners, A.gamesCounter, counter.AdaptCurrentCompletion);
        OnInt(listeners, A.chestBallCounter, chestScript.AdaptTextx3, chestText.SetBall);
        OnInt(listeners, A.coins, endCoins.SetBall);

        // Shared by Next and game-over No: resets gamesCounter and currentScore to 0, allows UI
        // raycasts and play, opens the menu, then creates the next level.
        UnityAction[] restart =
        {
            () => A.gamesCounter.SetValue(0), () => A.currentScore.SetValue(0), () => A.uiRaycast.State(true),
            () => A.playerCanPlay.State(true), menu.OpenScene, phase.CreateNewScene,
        };
        Add(next.onClick, restart);
        Add(goRoutine.gameOverNoInvoke, restart);
        // Continue adds balls and returns to the game screen.
        Add(goRoutine.gameOverYesInvoke, click.RequestMoreBalls, game.OpenScene);
        Add(click.nomoreBallsEvent, gameOver.OpenScene, goRoutine.OnOpenCanvas);
        // A tap off the menu's UI opens the game, starts the level, checks the skip button's
        // reward and shrinks the settings pop-up.
        Add(detect.OnRaycastFalse, game.OpenScene, ray.CallJuicyGameStart, skipTimer.CallCheckIfRewarded, popup.InstantShrink);
        Add(phase.sceneReloadEvent, percent.ResetVictoryState, percent.UpdateTargetObject, ray.DisplayTutoBossMode, skipTimer.CallCheckIfRewarded);
        // End of level, in order: end screen, next shape unlock, chest info, score and level,
        // new-skin icons, pop-up check, end buttons, shapes button.
        Add(phase.endGameEvent, end.OpenScene, A.shapes.UnlockNextShape, chestScript.CheckIfDisplayInfos, phase.EndGameScoreAndLevel,
            ballList.CheckNewIcon, () => insta.CheckIfShouldOpen(false), checkNext.DisplayButtons, showShapes.CheckShow);
        Add(special.invokeOnChange, ballList.RequestNewButtonCreationCheck);

        var screens = new[] { menu, game, end, shop, shapes, gameOver };
        // Closes sub-canvases directly; current screen is still unset, so phase 3's menu.OpenScene
        // has nothing to close.
        Add(launcher.startRoutinePhase1, () => { foreach (var h in screens) foreach (var sub in h.subCanvases) sub.CloseSub(); }, A.skins.x4Cost);
        Add(launcher.startRoutinePhase2, ballList.SetupSub, shapeList.SetupSub, () => specialCohort.SetActive(true), phase.CreateNewScene);
        Add(launcher.startRoutinePhase3, menu.OpenScene, ballList.CheckNewIcon, showShapes.CheckShow, checkNext.DisplayButtons, gameCenter.OnOpenCanvas);
    }

    static DifficultyGroup Diff(int level, int c0, int c1, int c2) => new DifficultyGroup { baseLevel = level, numberOfColor0 = c0, numberOfColor1 = c1, numberOfColor2 = c2 };

    static PatchSizeNumber Patch(int colors, int count, float size) => new PatchSizeNumber { numberOfColor = colors, patchCount = count, patchSize = size };

    /// <summary>
    /// Returns the component so the special-skin caller can hook its invokeOnChange.
    /// </summary>
    static Cohort_ScriptableBool CohortBool(GameObject host, string name, Variable_Bool variable)
    {
        var c = host.AddComponent<Cohort_ScriptableBool>();
        c.boolName = name;
        c.variableBoolToSet = variable;
        return c;
    }

    /// <summary>
    /// Listeners are added in array order, and a UnityEvent calls them in that order.
    /// </summary>
    static void Add(UnityEvent ev, params UnityAction[] calls)
    {
        foreach (var c in calls) ev.AddListener(c);
    }

    static void OnInt(GameObject host, Variable_Int variable, params UnityAction<int>[] calls)
    {
        var l = host.AddComponent<Listener_Int>();
        l.variableToListen = variable;
        foreach (var c in calls) l.events.AddListener(c);
    }

    static void OnFloat(GameObject host, Variable_Float variable, UnityAction<float> call)
    {
        var l = host.AddComponent<Listener_Float>();
        l.variableToListen = variable;
        l.events.AddListener(call);
    }

    /// <summary>
    /// If T isn't a UI_SubCanvas, a plain UI_SubCanvas is added first so the holder still gets one;
    /// with T = UI_SubCanvas only T is added.
    /// </summary>
    static T Sub<T>(string name, Transform canvas, out Holder_UIScene screen) where T : Component
    {
        screen = Rect(name.Replace("Panel", "Screen"), canvas, 0, 0, 1080, 1920).gameObject.AddComponent<Holder_UIScene>();
        var sub = Rect(name, screen.transform, 0, 0, 1080, 1920).gameObject;
        if (!typeof(UI_SubCanvas).IsAssignableFrom(typeof(T))) sub.AddComponent<UI_SubCanvas>();
        var component = sub.AddComponent<T>();
        screen.subCanvases = new[] { sub.GetComponent<UI_SubCanvas>() };
        return component;
    }

    /// <summary>
    /// Viewport 1000x1200 at y 100 with content 1000x600; UIEvent_ScrollableList clamps scroll to
    /// 0..600 while the height stays 600.
    /// </summary>
    static UIEvent_ScrollableList Scroll(string name, Transform parent, out RectTransform content)
    {
        var scroll = Rect(name, parent, 0, 100, 1000, 1200).gameObject.AddComponent<UIEvent_ScrollableList>();
        scroll.content = content = Rect(name.Replace("Scroll", "Content"), scroll.transform, 0, 0, 1000, 600);
        return scroll;
    }

    /// <summary>
    /// worldPositionStays false keeps x, y and size as given relative to the parent.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x, float y, float w, float h)
    {
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    static Image Img(string name, Transform parent, float x, float y, float w, float h, bool raycast = false)
    {
        var img = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        img.sprite = A.blankSprite;
        img.raycastTarget = raycast;
        return img;
    }

    /// <summary>
    /// Every text is 80 high and 800 wide unless w is passed.
    /// </summary>
    static TextMeshProUGUI Txt(string name, Transform parent, string text, float x, float y, float w = 800)
    {
        var t = Rect(name, parent, x, y, w, 80).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    /// <summary>
    /// The initial text is the format filled with 1 or 0, e.g. "Score {0}" → "Score 0"; the raw
    /// format goes to additionalText.
    /// </summary>
    static ConvertIntToText IntText(string name, Transform parent, string format, float x, float y, bool plusUn = false)
    {
        var c = Txt(name, parent, string.Format(format, plusUn ? 1 : 0), x, y).gameObject.AddComponent<ConvertIntToText>();
        c.additionalText = format;
        c.plusUn = plusUn;
        return c;
    }

    /// <summary>
    /// Every button is a 300x120 raycast image; a null label adds no text child, and calls join
    /// onClick in the order given.
    /// </summary>
    static Button Btn(string name, Transform parent, string label, float x, float y, params UnityAction[] calls)
    {
        var b = Img(name, parent, x, y, 300, 120, true).gameObject.AddComponent<Button>();
        if (label != null) Txt(name + "Label", b.transform, label, 0, 0, 300);
        Add(b.onClick, calls);
        return b;
    }
}
