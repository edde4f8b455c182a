/*
 * Runs the player's turns. Update rotates the shape parent while dragging, and a release without a
 * drag calls Click, which raycasts into the shape, spends a ball and starts ThrowBallLocal. After
 * the flight, CheckRoutine spreads the thrown color through adjacent units ring by ring.
 * CounterTotal then waits for calls to settle and measures the dominant color's share to decide
 * victory. InstantiateNewThrowBall then spawns the next colored ball, a finish ball after victory,
 * or fires the no-more-balls event. Phase_Manager calls CleanUpScene before CreateScene for each
 * level part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerClick : MonoBehaviour
{
    public int numberOfBallsForPlayer;
    public int additionalBalls;
    public static PlayerClick instance;
	/// <summary>
	/// Holds the ratio from CounterTotal, or 1 once the level is skipped or the finish ball has
	/// landed.
	/// </summary>
	public Variable_Float currentPercentCompletion;
	public Variable_Int currentBallCounter;
	public Variable_Bool playerCanPlay;
	public Manager_Skin managerSkin;
	public ParticleSystem psSplash, psSplashFinish, psClick;
    public LayerMask raycastMask;
    public Variable_Event onClick;
    public Transform CameraAxis;
    RaycastHit rayHit;
    /// <summary>
    /// Gates Click: true only from a ball's spawn until it is thrown or removed.
    /// </summary>
    bool ballExists;
    public float victorySpeedRot = 45f;
    Vector3 initpos = Vector3.zero;

    [HideInInspector] public int colorOfThrowBall;
    [HideInInspector] public bool turnIsFinished = true;
    /// <summary>
    /// -1 means no preview ball; otherwise it is the material index the next throw will use.
    /// </summary>
    [HideInInspector] public int nextBallColor = -1;
    [HideInInspector] public int counter;
    /// <summary>
    /// Set once the victory ratio is reached. The next spawn is then a finish ball, and its throw
    /// does not cost a ball.
    /// </summary>
    [HideInInspector] public bool shouldFall;
    [HideInInspector] public Vector3 hitPoint;

    /// <summary>
    /// Material indices no longer present on the shape; SelectColorsRandom avoids them.
    /// </summary>
    List<int> listOfBannedColor = new List<int>();
    public Variable_Event fallEvent;
    /// <summary>
    /// Victory needs the most common color to reach 99.5% of the total from GetTotalVertex.
    /// </summary>
    public static float victoryRatio = 0.995f;
    public bool shouldRotate;

    /// <summary>
    /// Time since the last CallCounterTotal; resetting it pushes CounterTotal's measurement back.
    /// </summary>
    float secondCounter;
    bool counterRoutineRunning;
    /// <summary>
    /// Set once a drag passes the threshold, so the following release ends a rotation instead of
    /// throwing.
    /// </summary>
    bool hasMoved;

    Color psColor;
    /// <summary>
    /// Number of spreading rounds from the last CheckRoutine; spawn delays use 0.025 s per round.
    /// </summary>
    [HideInInspector] public int totalCounterOfColoredBalls;
    PlayerSphereScript newBall;
    public UnityEvent_Base nomoreBallsEvent;
    public Holder_Haptic collideHaptic;

    [HideInInspector] public PlayerSphereScript nextBallGO;
    bool skipLevel = false;
    public GameObject chestObject;
    public Variable_Bool isChestEnding;
    public Variable_Int chestBallCounter;
    public GameObject chestTextToShow;


    void Awake()
    {
        if(instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    /// <summary>
    /// Resets the state of a level part, so the next CreateScene starts with no ball, no preview
    /// and no banned colors.
    /// </summary>
    public void CleanUpScene()
    {
        Debug.Log("PlayerClick : Clear");
        counter = 0;
        colorOfThrowBall = 0;
        nextBallColor = -1;
        secondCounter = 0;
        ballExists = false;
        RemoveThrowBall();
        shouldFall = false;
        listOfBannedColor.Clear();
    }

    public void RemoveThrowBall()
    {
        if(newBall != null)
        {
            ballExists = false;
            Destroy(newBall.gameObject);
        }
    }

    public void CreateScene()
    {
        Debug.Log("PlayerClick : Create");
        colorOfThrowBall = SelectColorsRandom();
        currentPercentCompletion.RuntimeValue = 0f;

        InstantiateNewThrowBall();
    }

    void Update()
    {
        if(!playerCanPlay.runtimeValue) return;

        // A drag starts once either clamped delta exceeds 2. After that, hasMoved keeps rotation
        // going for small deltas until the button is released.
        float deltaHorizontal = Manager_PlayerInput.DeltaOn360Clamped().x;
        float deltaVertical = Manager_PlayerInput.DeltaOn360Clamped().y;
        Transform parentTransform = Raycaster.instance.shapeParent;

        if (Mathf.Abs(deltaHorizontal) > 2f || Mathf.Abs(deltaVertical) > 2f || hasMoved)
        {
            if (Input.GetMouseButton(0))
            {
                if (Raycaster.instance.raycastIsCreated)
                {
                    // Rotating about the camera's up and right axes in world space turns the shape
                    // relative to the view, whatever its current orientation.
                    parentTransform.Rotate(Camera.main.transform.up, -deltaHorizontal, Space.World);
                    parentTransform.Rotate(Camera.main.transform.right, -deltaVertical, Space.World);
                }
                hasMoved = true;
            }
        }

        // A release after a drag only clears hasMoved; a release without a drag throws if a ball
        // is ready.
        if (Input.GetMouseButtonUp(0))
        {
            if (!hasMoved)
            {
                if (ballExists)
                {
                    Click();
                }
            }
            else
            {
                hasMoved = false;
            }
        }
    }

    void CalcRotationCamera()
    {
        print(Input.mousePosition.x - initpos.x);
    }

    void Click()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Only hits within 15 units on raycastMask count; a miss leaves ballExists true, so the
        // player can tap again.
        if (Physics.Raycast(ray, out rayHit, 15f, raycastMask))
        {
            ballExists = false;
            counter = 0;
            // After victory, the finish ball's throw leaves the counter unchanged; otherwise one
            // ball is spent.
            currentBallCounter.RuntimeValue = shouldFall ? currentBallCounter.runtimeValue : currentBallCounter.runtimeValue - 1;
            onClick.Raise();


            print("Raycast : " + rayHit.collider.name);
            // GetComponentInParent lets a hit on any child collider resolve to the UnitScript
            // above it.
            UnitScript unit = rayHit.collider.transform.GetComponentInParent<UnitScript>();
            hitPoint = rayHit.point;

            StartCoroutine(ThrowBallLocal(rayHit.point, unit));

            if(shouldFall)
            {
                StartCoroutine(Delayed100Percent());
            }
        }
    }

    /// <summary>
    /// Starts the camera spin, then sets completion to 1 one second later.
    /// </summary>
    IEnumerator Delayed100Percent()
    {
        StartCoroutine(VictoryRotateRoutine());
        yield return new WaitForSeconds(1f);
        currentPercentCompletion.RuntimeValue = 1f;
    }

    /// <summary>
    /// After 0.5 s, _rotateAmount grows by 35 per second and is pulled back to 45 once it passes
    /// 45. The turn speed _rotateAmount / _totalTime therefore rises to about 22.5 degrees per
    /// second, and the loop stops after about 45 degrees in total.
    /// </summary>
    IEnumerator VictoryRotateRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        float _totalTime = 2f;
        float _angleGoal = 45f;
        float _angleCounter = _angleGoal;
        float _rotateAmount = 0;
        do {
            yield return null;
            if(_rotateAmount > _angleGoal)
            {
                _rotateAmount = _angleGoal;
            }
            else
            {
                _rotateAmount += 35f * Time.deltaTime;
            }
            
            CameraAxis.Rotate(0, (_rotateAmount/_totalTime) * Time.deltaTime, 0, Space.Self);
            _angleCounter -= (_rotateAmount/_totalTime) * Time.deltaTime;

        } while(_angleCounter > 0);
    }

    IEnumerator CounterTotal()
    {
        Debug.Log("COUNTER TOTAL CALLED");
        // Each CallCounterTotal resets secondCounter, so this waits until 0.1 s pass with no new
        // call.
        while(secondCounter < 0.1f)
        {
            secondCounter += Time.deltaTime;
            yield return null;
        }
        // Counts instantiated objects per material index; any index with a count of zero is banned
        // from later random picks.
        int[] resultArray = new int[Raycaster.instance.GetListOfMaterials().Length];
        for (int i = 0; i < Raycaster.instance.listOfInstObjects.Count; i++)
        {
            resultArray[Raycaster.instance.listOfInstObjects[i].color]++;
        }

        for (int i = 0; i < resultArray.Length; i++)
        {
            if(resultArray[i] == 0)
            {
                Debug.Log("Removed color : " + i);
                if(!listOfBannedColor.Contains(i))
                {
                    listOfBannedColor.Add(i);
                }
            }
        }
        int maxCountOfColor = Mathf.Max(resultArray);
        // For example, a top count of 990 against a total of 1000 gives 0.99, which is below
        // 0.995, so there is no victory yet.
        float ratio = (float)maxCountOfColor/Raycaster.instance.GetTotalVertex();
        currentPercentCompletion.RuntimeValue = skipLevel ? 1 : ratio;

        print($"MAX COLOR = {maxCountOfColor}");
        Debug.Log($"Ratio is currently {ratio}");
        // On victory or skip, shouldFall switches the next spawn to a finish ball, and Raycaster's
        // ColorAllBalls is called.
        if(ratio >= victoryRatio || skipLevel)
        {
            skipLevel = false;
            Debug.Log($"Reached victory ratio of {victoryRatio}");
            shouldFall = true;
            Raycaster.instance.ColorAllBalls();
        }
        // Cleared before spawning, so a later CallCounterTotal starts a new count instead of only
        // resetting the timer.
        counterRoutineRunning = false;
        InstantiateNewThrowBall();
        turnIsFinished = true;
    }

    /// <summary>
    /// Adds additionalBalls to the counter and spawns a ball at once.
    /// </summary>
    public void RequestMoreBalls()
    {
        currentBallCounter.RuntimeValue += additionalBalls;
        InstantiateNewThrowBall();
    }

    /// <summary>
    /// While a count is pending, further calls only restart its 0.1 s wait, so a burst of calls
    /// results in one measurement.
    /// </summary>
    public void CallCounterTotal()
    {
        if(!counterRoutineRunning)
        {
            secondCounter = 0f;
            counterRoutineRunning = true;
            StartCoroutine(CounterTotal());
        }
        else
        {
            secondCounter = 0f;
        }
    }

    /// <summary>
    /// The current ball is removed, and skipLevel makes the next CounterTotal report completion 1
    /// and take the victory branch.
    /// </summary>
    public void CallSkipLevel()
    {
        skipLevel = true;
        RemoveThrowBall();
        CallCounterTotal();
    }

    IEnumerator ThrowBallLocal(Vector3 _target, UnitScript _targetScript)
    {
        // The target is converted into shapeParent's local space and the ball is reparented there,
        // so the flight follows the shape even if it rotates mid-flight.
        Vector3 _selfTargPos = Raycaster.instance.shapeParent.InverseTransformPoint(_target);
        newBall.SelfTransform.parent = Raycaster.instance.shapeParent;
        // The trail switches to simulating in shapeParent's space and is turned on.
        newBall.SetPSSpace(false);
        yield return null;
        newBall.GetComponent<Animator>().SetTrigger(Animator.StringToHash("Throw"));

        float distance = Vector3.Distance(_selfTargPos, newBall.SelfTransform.localPosition);
        print("DISTANCE : " + distance);

        Vector3 aimVect = Vector3.Normalize(_selfTargPos - newBall.SelfTransform.localPosition);

        float distTime = 0;
        Vector3 initPos = newBall.SelfTransform.localPosition;
        Vector3 initBallPos = Vector3.zero;
        Vector3 initNextBallPos = Vector3.zero;
        Vector3 initNexBallScale = Vector3.zero;
        Transform nextBallChild = null;
        // The splash is placed half a unit from the impact point toward the camera.
        Vector3 distToAdd = Vector3.Normalize(Camera.main.transform.position - _target) * 0.5f;

        if(nextBallGO != null)
        {
            initBallPos = new Vector3(0, -0.32f, -3.74f + Manager_PlayerInput._globalAddZ);
            initNextBallPos = nextBallGO.SelfTransform.localPosition;
            nextBallChild = nextBallGO.SelfTransform.GetChild(0);
            initNexBallScale = nextBallChild.localScale;
        }

        // With mult 2, distTime reaches 1 after about 0.5 s, and the ball covers distance * 2 *
        // 0.5 = distance, landing on the target.
        while(distTime < 1f)
        {
            float mult = 2f;
            newBall.SelfTransform.localPosition += aimVect * distance * mult * Time.deltaTime;
            distTime += Time.deltaTime * mult;

            if(nextBallGO != null)
            {
                // The preview ball slides into the throw slot and grows to full scale while
                // distTime goes from 0 to 0.2, about 0.1 s. Lerp clamps after that.
                nextBallGO.SelfTransform.localPosition = Vector3.Lerp(initNextBallPos, initBallPos, distTime/0.2f);
                nextBallChild.localScale = Vector3.Lerp(initNexBallScale, Vector3.one, distTime/0.2f);
            }

            yield return null;
        }
        collideHaptic.PlayHaptic();
        // A normal throw splashes in the ball's color and then spreads it. A finish ball raises
        // fallEvent and returns without spreading.
        if(!shouldFall)
        {
            SplashPS(newBall.SelfTransform.position + distToAdd, false);
            Destroy(newBall.gameObject);
        }
        else
        {
            SplashPS(newBall.SelfTransform.position + distToAdd, true);
            fallEvent.Raise();
            Destroy(newBall.gameObject);
            if(isChestEnding.runtimeValue)
            {
                ChestEnding();
            }
            yield break;

        }
            
        CheckRoutine(_targetScript, colorOfThrowBall, -1);
    }

    public void ChestEnding()
    {
        // The chest turns to face opposite the camera's yaw, offset by 22.5 degrees. Switching it
        // off then on runs its enable callbacks again even if it was already active.
        float cameraAngle = CameraAxis.eulerAngles.y + 22.5f;

        chestObject.transform.rotation = Quaternion.Euler(0, 180f + cameraAngle, 0);
        chestObject.SetActive(false);
        chestObject.SetActive(true);

        chestTextToShow.SetActive(true);
        chestBallCounter.RuntimeValue = 0;
    }

    /// <summary>
    /// A breadth-first spread: the target is checked in round 0, then each round checks the
    /// unchecked neighbours of the units accepted in the round before. counter ends as the number
    /// of passes. For example, the target plus two accepted rings gives 3, and a rejected target
    /// gives 0.
    /// </summary>
    void CheckRoutine(UnitScript _target, int _color, int _previous)
    {
        List<UnitScript> firstRoundList = new List<UnitScript>();
        List<UnitScript> allRoundList = new List<UnitScript>();
        UnitScript scriptToAdd = null;
        int counter = 0;

        scriptToAdd = _target.NewSelfCheck(0, _color, -1);
        if(scriptToAdd != null)
        {
        	// The seed is _target itself; a non-null return from NewSelfCheck only signals that it
        	// was accepted.
        	firstRoundList.Add(_target);
        }

        // The static expPos is set to the impacted unit's position before any neighbour is
        // checked.
        UnitScript.expPos = _target.SelfTransform.position;

        while(firstRoundList.Count > 0)
        {
            counter++;
            allRoundList = new List<UnitScript>(firstRoundList);
            firstRoundList.Clear();

            for (int i=0; i<allRoundList.Count; i++)
            {
                for (int j=0; j<allRoundList[i].listOfAdjacentUnit.Count; j++)
                {
                    if (allRoundList[i].listOfAdjacentUnit[j].hasBeenChecked == false)
                    {
                        // Neighbours receive _target.previousColor, read after the target's own
                        // check in round 0.
                        scriptToAdd = allRoundList[i].listOfAdjacentUnit[j].NewSelfCheck(counter, _color, _target.previousColor);
                        if(scriptToAdd != null)
                        {
                            firstRoundList.Add(scriptToAdd);
                        }
                    }
                }
            }
        }
        totalCounterOfColoredBalls = counter;
        CallCounterTotal();
    }

    void SplashPS(Vector3 _pos, bool _isFinish)
    {
        // Only the normal splash is tinted, with psColor taken when the ball was spawned; the
        // finish splash keeps its own colors.
        ParticleSystem psToInst = _isFinish ? Instantiate(psSplashFinish) : Instantiate(psSplash);
        if(!_isFinish)
        {
            ParticleSystem.MainModule mainModule = psToInst.main;
            mainModule.startColor = psColor;
        }

        psToInst.transform.position = _pos;

    }

    public void InstantiateNewThrowBall()
    {
        StartCoroutine(InstantiateNewThrowBallRoutine());
    }

    IEnumerator InstantiateNewThrowBallRoutine()
    {
        yield return null;
        // With no balls left and no victory, no ball is spawned, and the no-more-balls event fires
        // after the spreading delay.
        if(!shouldFall && currentBallCounter.runtimeValue == 0)
        {
            StartCoroutine(NoMoreBallsRoutine());
            turnIsFinished = true;
            RemoveThrowBall();
            yield break;
        }

        if(!shouldFall)
        {
            print("NOT SHOULD FALL");
            newBall = Instantiate(managerSkin.GetPlayerSkin().ballObject, CameraAxis).GetComponent<PlayerSphereScript>();
            newBall.SelfTransform.localPosition = new Vector3(0, -0.32f, -3.74f + Manager_PlayerInput._globalAddZ);

            // On phase 0 of level 0, both the thrown and preview colors are fixed at index 1.
            if(Raycaster.instance.playerLevel.runtimeValue == 0 && Raycaster.instance.gamePhase.runtimeValue == 0)
            {
                
                colorOfThrowBall = 1;
            }
            else {
                // A preview color, when there is one, becomes the thrown color, so the ball shown
                // as next is the one that gets thrown.
                colorOfThrowBall = nextBallColor != -1 ? nextBallColor : SelectColorsRandom(); 
            }
            newBall.TurnToColor(colorOfThrowBall);
            psColor = Raycaster.instance.GetListOfMaterials()[colorOfThrowBall].color;
            InstantiateNextBall();
        }
        else
        {
            // Waits 0.025 s per spreading round before the finish ball appears. For example, 20
            // rounds wait 0.5 s.
            float totalWaitTime = totalCounterOfColoredBalls * 0.025f;

            yield return new WaitForSeconds(totalWaitTime);
            newBall = Instantiate(managerSkin.GetPlayerSkin().ballObject, CameraAxis).GetComponent<PlayerSphereScript>();
            newBall.SelfTransform.localPosition = new Vector3(0, -0.32f, -3.74f + Manager_PlayerInput._globalAddZ);

            newBall.TurnToFinishBall();
            newBall.finishBallGameObject.SetActive(true);
            DestroyNextBall();
        }

        ballExists = true;
    }
    IEnumerator NoMoreBallsRoutine()
    {
        // Uses the same per-round delay as the finish ball before the event fires.
        float totalWaitTime = totalCounterOfColoredBalls * 0.025f;

        yield return new WaitForSeconds(totalWaitTime);
        nomoreBallsEvent.Invoke();
    }
    /// <summary>
    /// Replaces the current and preview balls with the selected skin's prefabs, keeping their
    /// colors and their fixed slot positions.
    /// </summary>
    public void RefreshCurrentBalls()
    {
        if(newBall != null)
        {
            Destroy(newBall.gameObject);
            newBall = Instantiate(managerSkin.GetPlayerSkin().ballObject, CameraAxis).GetComponent<PlayerSphereScript>();
            newBall.SelfTransform.localPosition = new Vector3(0, -0.32f, -3.74f + Manager_PlayerInput._globalAddZ);
            newBall.TurnToColor(colorOfThrowBall);
        }

        if(nextBallGO != null)
        {
            Destroy(nextBallGO.gameObject);
            nextBallGO = Instantiate(managerSkin.GetPlayerSkin().nextObject, CameraAxis).GetComponent<PlayerSphereScript>();
            nextBallGO.SelfTransform.localPosition = new Vector3(-0.2f, -0.32f, -3.74f + Manager_PlayerInput._globalAddZ);
            nextBallGO.selfMeshRenderer.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            nextBallGO.TurnToColor(nextBallColor);
        }
    }

    void InstantiateNextBall()
    {
        DestroyNextBall();
        // No preview appears when the current ball is the last one or after victory. nextBallColor
        // -1 then makes the next spawn pick a fresh random color.
        if(currentBallCounter.runtimeValue == 1 || shouldFall) 
        {
            nextBallColor = -1;
        }
        else
        {
        	nextBallGO = Instantiate(managerSkin.GetPlayerSkin().nextObject, CameraAxis).GetComponent<PlayerSphereScript>();
        	Vector3 pos = new Vector3(-0.2f, -0.32f, -3.74f + Manager_PlayerInput._globalAddZ);
            nextBallGO.SelfTransform.localPosition = pos;
            nextBallGO.selfMeshRenderer.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            if(Raycaster.instance.playerLevel.runtimeValue == 0 && Raycaster.instance.gamePhase.runtimeValue == 0)
            {
                nextBallColor = 1;
            } else {
                nextBallColor = SelectColorsRandom(); 
            }
            NextBallIndicatorScript.handler.SelfState(true);
            nextBallGO.TurnToColor(nextBallColor);
        }
    }

    int SelectColorsRandom()
    {
        int random = -1;
        
        // The banned list holds distinct valid indices, so a count equal to the material count
        // means every color is banned. The most recently banned one is then returned, which also
        // keeps the loop below from running forever.
        if(listOfBannedColor.Count >= Raycaster.instance.GetListOfMaterials().Length)
        {
            return listOfBannedColor[listOfBannedColor.Count - 1];
        }
        
        // Rerolls until an unbanned index comes up. For example, with 4 materials and {0, 2}
        // banned, only 1 or 3 is returned.
        do {
            random = Random.Range(0, Raycaster.instance.GetListOfMaterials().Length);
        }
        while(listOfBannedColor.Contains(random));

        return random;
    }

    /// <summary>
    /// Besides destroying the preview object, this also hides the indicator and resets
    /// nextBallColor, leaving a consistent state with no preview.
    /// </summary>
    public void DestroyNextBall()
    {
        NextBallIndicatorScript.handler.SelfState(false);
        nextBallColor = -1;
        if(nextBallGO != null)
        {
            Destroy(nextBallGO.gameObject);
        }
    }

    /// <summary>
    /// Returns the unit vector from _initPos to _target, with the target raised by _yToAdd on y.
    /// </summary>
    Vector3 NewAimDirection(Vector3 _initPos,Vector3 _target, float _yToAdd)
    {
        return Vector3.Normalize(new Vector3(_target.x, _target.y + _yToAdd, _target.z) - _initPos);
    }
}
