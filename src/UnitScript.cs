/*
 * Drives one ball. It finds neighboring balls with a small overlap sphere, takes part in a color
 * spread through NewSelfCheck, and plays its scale and drop animations. hasBeenChecked and
 * previousColor hold per-spread state that ResetBall clears before a new spread. color indexes
 * Raycaster's material list; the first child carries the visible mesh that the animations scale
 * and move, while the root carries the position. CallFallRoutine picks either a fall that ends
 * bobbing or a fall into the chest, and both wait first in proportion to distance from
 * PlayerClick's hit point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitScript : MonoBehaviour
{
    [HideInInspector] public Transform SelfTransform;
    [HideInInspector] public Transform ChildTransform;
    [HideInInspector] public Rigidbody selfRigid;
    [HideInInspector] public SphereCollider selfCollider;
    [HideInInspector] MeshRenderer selfMeshRend;

    /// <summary>
    /// Can change before the material does, since the wave routines swap the material only after a
    /// delay.
    /// </summary>
    [HideInInspector] public int color;

    public float ballScale = 1;

    public LayerMask ballsToCollide;

    public SphereCollider raycastCollider;

    /// <summary>
    /// -1 means this ball has not yet taken part in the current spread.
    /// </summary>
    public int previousColor = -1;
    public List<UnitScript> listOfAdjacentUnit = new List<UnitScript>();

    public bool hasBeenChecked = false;

    public Variable_Int playerScoreVar;

    /// <summary>
    /// Shared by all balls as the point colorChangeRoutine measures its delay from.
    /// </summary>
    public static Vector3 expPos = Vector3.zero;

    private void Awake()
    {
        selfCollider = GetComponent<SphereCollider>();
        selfMeshRend = transform.GetChild(0).GetComponent<MeshRenderer>();
        SelfTransform = transform;
        ChildTransform = SelfTransform.GetChild(0);
    }

    public void ResetBall()
    {
        previousColor = -1;
        hasBeenChecked = false;
    }

    public void SetAdjacentUnit()
    {
        listOfAdjacentUnit.Clear();

        // Neighbors are the colliders on ballsToCollide within 0.06 of this ball's center; the
        // ball's own collider is skipped below.
        Collider[] listOfAllCol = Physics.OverlapSphere(SelfTransform.position, 0.06f, ballsToCollide);
        for (int i = 0; i < listOfAllCol.Length; i++)
        {
            if (listOfAllCol[i].GetComponent<UnitScript>() && listOfAllCol[i].gameObject != this.gameObject)
            {
                listOfAdjacentUnit.Add(listOfAllCol[i].GetComponent<UnitScript>());
            }
        }
    }

    public void CheckIfIsolated()
    {
        int sameAdj = 0;

        for (int i = 0; i < listOfAdjacentUnit.Count; i++)
        {
            if (listOfAdjacentUnit[i].color == this.color)
            {
                sameAdj++;
            }
        }

        // A ball with fewer than two same-colored neighbors takes the color most common among its
        // neighbors, with ties going to the lowest index: counts [2,1,2] pick color 0. With no
        // neighbors all counts are 0, so it takes color 0.
        if (sameAdj < 2)
        {
            int[] colorPerAdj = new int[Raycaster.instance.GetListOfMaterials().Length];

            for (int i = 0; i < listOfAdjacentUnit.Count; i++)
            {
                colorPerAdj[listOfAdjacentUnit[i].color]++;
            }

            int maxColor = Mathf.Max(colorPerAdj);
            for (int i = 0; i < colorPerAdj.Length; i++)
            {
                if (maxColor == colorPerAdj[i])
                {
                    ChangeColor(i);
                    break;
                }
            }

        }

    }

    public UnitScript NewSelfCheck( int _iter, int _colorToCheck, int _previousColor )
    {
        // Each ball answers at most once per spread until ResetBall clears the flag.
        if (hasBeenChecked == true)
        {
            return null;
        }

        hasBeenChecked = true;

        // A ball already of the spreading color, reached from a ball of that same color, joins the
        // wave without scoring, and its animation delay is halved.
        if (_previousColor == color && color == _colorToCheck)
        {
            if (previousColor == -1)
            {
                previousColor = color;

                PlayerClick.instance.counter++;
                CallAnimationWave(_iter/2, color);
                return this;
            }
            else
            {
                return null;
            }
        }
        else if(_previousColor != color && _previousColor != -1)
        {
            return null;
        }
        else
        {
            previousColor = color;

            color = _colorToCheck;

            PlayerClick.instance.counter++;
            playerScoreVar.RuntimeValue += 1;
            CallAnimationWave(_iter, color);
            return this;
        }
    }

    public void ChangeColor(int _color, bool includeMat = true)
    {
        color = _color;
        
        if (includeMat)
        {
            // With includeMat false only the index changes, leaving the material for a wave
            // routine to swap later.
            selfMeshRend.sharedMaterial = Raycaster.instance.GetListOfMaterials()[_color];
        }

    }

    public void CallFallRoutine()
    {
        if (PlayerClick.instance.isChestEnding.runtimeValue == true)
        {
            StartCoroutine(FallInChestRoutine());
            return;
        }

        StartCoroutine(FallRoutine());
    }

    IEnumerator FallRoutine()
    {
        // The wait before falling grows with distance from the hit point at 3 units per second:
        // 1.5 units gives 0.5 s, so nearer balls drop first.
        float cumulatedDist = Vector3.Distance(PlayerClick.instance.hitPoint, SelfTransform.position);
        float fallTimer = cumulatedDist / 3;

        yield return new WaitForSeconds(fallTimer);
        // With _noMat true the wave only pulses the scale and leaves the material as it is.
        yield return StartCoroutine(colorChangeRoutineWave(0, 0, true) );

        #region Phase1
        float phase1Max = 1;
        float randMaxY = Random.Range(-2.08f, -2.15f);
        Vector3 randCircle = Random.insideUnitSphere;

        Vector3 newPos = new Vector3(SelfTransform.position.x, SelfTransform.position.y, SelfTransform.position.z);

        // Falls at a speed that grows 0.3 per frame up to about 8, drifting sideways along a
        // random direction, until it passes a random depth picked from -2.08 to -2.15.
        while (SelfTransform.position.y > randMaxY)
        {
            if (phase1Max < 8)
            {
                phase1Max += 0.3f;
            }

            newPos.y -= phase1Max * Time.deltaTime;
            newPos.x += randCircle.x * Time.deltaTime;
            newPos.z += randCircle.z * Time.deltaTime;
            SelfTransform.position = newPos;
            yield return null;
        }

        #endregion

        // Then rises slowly, at 0.5 per second, back up to -2.02.
        while (SelfTransform.position.y < -2.02f)
        {
            
            newPos.y -= (-0.5f) * Time.deltaTime;
            newPos.x += randCircle.x * Time.deltaTime;
            newPos.z += randCircle.z * Time.deltaTime;
            SelfTransform.position = newPos;
            yield return null;
        }

        float mult = -1;

        // Bobs forever between -2.05 and -2.02 at 0.05 per second while still drifting, so the
        // routine ends only when it is stopped or the object is disabled.
        while (true)
        {
            newPos.x += randCircle.x * Time.deltaTime;
            newPos.z += randCircle.z * Time.deltaTime;


            if (SelfTransform.position.y > -2.02f)
            {
                mult = -1;
            }
            else if (SelfTransform.position.y < -2.05f)
            {
                mult = 1;
            }

            newPos.y += (0.05f) * Time.deltaTime * mult;
            SelfTransform.position = newPos;

            yield return null;

        }


    }

    IEnumerator FallInChestRoutine()
    {
        float cumulatedDist = Vector3.Distance(PlayerClick.instance.hitPoint, SelfTransform.position);
        float fallTimer = cumulatedDist / 3;

        yield return new WaitForSeconds(fallTimer);
        yield return StartCoroutine(colorChangeRoutineWave(0, 0, true));

        #region Phase1
        Vector3 randCircle = Random.insideUnitSphere;
        Vector3 newPos = new Vector3(SelfTransform.position.x, SelfTransform.position.y, SelfTransform.position.z);
        float phase1Max = 1; 
        // Same accelerating drop as FallRoutine, but only down to -0.6; after that the ball is
        // eased toward the chest point.
        while (SelfTransform.position.y > -0.6f)
        {
            if (phase1Max < 8)
            {
                phase1Max += 0.3f;
            }

            newPos.y -= phase1Max * Time.deltaTime;
            newPos.x += randCircle.x * Time.deltaTime;
            newPos.z += randCircle.z * Time.deltaTime;
            SelfTransform.position = newPos;
            yield return null;
        }
        #endregion

        #region Phase2
        Vector3 targetV = new Vector3(0, -2, 0);

        Vector3 refVect = Vector3.zero;

        float randSpeed = 4;

        // SmoothDamp with a smooth time of deltaTime × 4 pulls the ball in until its squared
        // distance to (0,-2,0) is 0.1, about 0.32 units.
        while (Vector3.SqrMagnitude(SelfTransform.position - targetV) > 0.1f)
        {
            SelfTransform.position = Vector3.SmoothDamp(SelfTransform.position, targetV, ref refVect, Time.deltaTime * randSpeed);
            yield return null;
        }

        // Counted once per ball on arrival; half a second later the mesh is hidden by scaling it
        // to zero.
        PlayerClick.instance.chestBallCounter.RuntimeValue++;
        yield return new WaitForSeconds(0.5f);
        ChildTransform.localScale = Vector3.zero;
        #endregion

    }

    #region Animations
    public void CallAnimation()
    {
        // Started by name so the running instance can be stopped before it restarts.
        StopCoroutine("AnimationRoutine");
        StartCoroutine("AnimationRoutine");
    }

    public void CallAnimationNew(int _colorToReach = 0, bool _shortened = false)
    {
        StartCoroutine(colorChangeRoutine(_colorToReach, _shortened));
    }

    IEnumerator colorChangeRoutine(int _colorToReach = 0, bool _shortened = false)
    {
        float _baseTimer = 0;
        float totalTimer = .2f;

        float triggerExplodeTimer = 0;

        // The delay grows with distance from expPos at 0.3 s per unit, so 2 units gives 0.6 s; the
        // shortened form starts 0.1 s earlier.
        if(_shortened == false)
        {
            triggerExplodeTimer = 0.3f * Vector3.Distance(SelfTransform.position, expPos);
        }
        else
        {
            triggerExplodeTimer = 0.3f * Vector3.Distance(SelfTransform.position, expPos) - 0.1f;
        }

        yield return new WaitForSeconds(triggerExplodeTimer);

        // The material switches to _colorToReach only when it does not already match the material
        // for color.
        if (selfMeshRend.sharedMaterial != Raycaster.instance.GetListOfMaterials()[color])
        {
            selfMeshRend.sharedMaterial = Raycaster.instance.GetListOfMaterials()[_colorToReach];

        }

        float scale = 0;

        // Scale pulses from 1 up to 2 at 0.1 s and back to 1 at 0.2 s, times ballScale: at 0.05 s
        // the scale is 1.5.
        while (_baseTimer < totalTimer)
        {
            if (_baseTimer < totalTimer / 2)
            {
                scale = 1 + 1 * (_baseTimer / (totalTimer / 2));
            }
            else
            {
                scale = 2 - 1 * ((_baseTimer - totalTimer/2) / (totalTimer / 2));
            }

            ChildTransform.localScale = Vector3.one * scale * ballScale;
            _baseTimer += Time.deltaTime;
            yield return null;
        }

        // Set back to rest size because the last frame can step past totalTimer.
        ChildTransform.localScale = Vector3.one * ballScale;

    }

    public void CallAnimationWave( int _counter , int _colorToReach = 0, bool _noMat = false)
    {
        StartCoroutine(colorChangeRoutineWave(_counter, _colorToReach, _noMat));
    }

    IEnumerator colorChangeRoutineWave( int _counter, int _colorToReach = 0, bool _noMat = false)
    {
        float _baseTimer = 0;
        float totalTimer = .2f;

        // Each step of the spread waits 0.025 s more: _counter 8 waits 0.2 s, so farther balls pop
        // later.
        float triggerExplodeTimer = _counter * 0.025f;

        yield return new WaitForSeconds(triggerExplodeTimer);

        if ((selfMeshRend.sharedMaterial != Raycaster.instance.GetListOfMaterials()[color]) && (_noMat == false))
        {
            selfMeshRend.sharedMaterial = Raycaster.instance.GetListOfMaterials()[_colorToReach];

        }

        float scale = 0;

        while (_baseTimer < totalTimer)
        {
            if (_baseTimer < totalTimer / 2)
            {
                scale = 1 + 1 * (_baseTimer / (totalTimer / 2));
            }
            else
            {
                scale = 2 - 1 * ((_baseTimer - totalTimer / 2) / (totalTimer / 2));
            }

            ChildTransform.localScale = Vector3.one * scale * ballScale;
            _baseTimer += Time.deltaTime;
            yield return null;
        }

        ChildTransform.localScale = Vector3.one * ballScale;

    }

    IEnumerator AnimationRoutine()
    {
        float scale = 1 * ballScale;
        // Grows by 0.2 per frame until it reaches 2 × ballScale, then shrinks back, so its speed
        // follows the frame rate.
        while (ChildTransform.localScale.x < 2 * ballScale)
        {
            scale += 0.2f;
            ChildTransform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }
        while (ChildTransform.localScale.x > 1 * ballScale)
        {
            scale -= 0.2f;
            ChildTransform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }

        ChildTransform.localScale = Vector3.one * ballScale;

    }

    public void CallIntroAnimation()
    {
        StartCoroutine(IntroAnimationRoutine());
    }
    IEnumerator IntroAnimationRoutine()
    {
        ChildTransform.localScale = Vector3.one * ballScale;
        // The mesh starts 60 units above its rest point and drops 3 per frame after a random wait
        // of up to half a second, so balls land at staggered times.
        ChildTransform.localPosition = new Vector3(0, 60, 0);

        yield return new WaitForSeconds(Random.Range(0f, 0.5f));

        Vector3 newVect = new Vector3(0, -3, 0);

        while (ChildTransform.localPosition.y > 0)
        {
            ChildTransform.localPosition = ChildTransform.localPosition + newVect;
            yield return null;
        }

        // Snapped to rest because a 3-unit step can overshoot below zero.
        ChildTransform.localPosition = new Vector3(0, 0, 0);
    }

    #endregion
}
