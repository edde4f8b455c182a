/*
 * Builds a level out of a mesh: each distinct vertex of a level-chosen mesh gets one spawned unit,
 * placed relative to this object, and random spherical patches of units are then recoloured.
 * CreateScene runs SetupBeforeCreate, BuildFromVerticles, InstantiateBaseObjects and DelayObject
 * in that order, and sets raycastIsCreated only at the end. CleanUpScene shrinks the same units
 * and then removes them. The player level picks the colour scheme, the mesh and the difficulty
 * group, and a boss level overrides the part count and the colour count. listOfInstObjects and
 * colorMaterials are the state that the public accessors expose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Raycaster : MonoBehaviour
{
    /// <summary>
    /// Holds the last Raycaster to run Awake; a later one replaces the earlier reference.
    /// </summary>
    public static Raycaster instance;

    public Variable_Int playerLevel;
    public Variable_Int gamePhase;
    public Variable_Int nbOfLevelParts;
    public LayerMask collideMask;

    public UnitScript baseColorObject;
    public Material finishBallMaterial;
    public Mesh[] meshList;
    /// <summary>
    /// Distinct vertex positions in mesh space, one spawned unit per entry.
    /// </summary>
    List<Vector3> finalVertexList = new List<Vector3>();
    /// <summary>
    /// Every unit spawned for the current scene, in spawn order; only CleanUpScene empties it.
    /// </summary>
    [HideInInspector] public List<UnitScript> listOfInstObjects = new List<UnitScript>();

    public ColorScheme[] colorSchemes;
    public ColorScheme bossColorScheme;
    private Material[] colorMaterials;
    Mesh meshToCreate;
    /// <summary>
    /// Number of colours in play, taken from the difficulty group or, on a boss level, from the
    /// whole boss scheme; it sets the size of colorMaterials.
    /// </summary>
    int colorQty;

    public DifficultyGroup[] listOfDiffGroup;
    public PatchSizeNumber[] listOfPatchSize;
    public Transform shapeParent;
    public Transform cameraAxis;
    public bool raycastIsCreated;
    Transform currentEnvBase;
    int envCounter;
    public bool fastCleanup;
    public Variable_Int bossMode;
    public GameObject tutoParent;
    public GameObject tutoText;
    public GameObject bossTutoText;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    public void SetFastCleanup()
    {
        fastCleanup = true;
    }

    /// <summary>
    /// raycastIsCreated stays false through the whole build, including the frames spread across
    /// spawning and the 0.1 s colouring delay, so it reads true only once the units exist and are
    /// coloured.
    /// </summary>
    public IEnumerator CreateScene()
    {
        raycastIsCreated = false;
        Debug.Log("Raycaster : Create");
        SetupBeforeCreate();
        BuildFromVerticles();
        yield return StartCoroutine(InstantiateBaseObjects());
      
        yield return StartCoroutine("DelayObject");
        
        raycastIsCreated = true;
    }

    public IEnumerator CleanUpScene()
    {
        // The shrink animation runs before anything is destroyed, so the units are still alive
        // while their scale tweens down.
        yield return StartCoroutine(DelayedDestroy());

        Debug.Log("Raycaster : Clear");
        finalVertexList.Clear();
        int _yieldCounter = 0;
        for (int i = 0; i < listOfInstObjects.Count; i++)
        {
           
            Manager_Storage.NewDestroy(listOfInstObjects[i].gameObject);
            _yieldCounter++;
            // Destroys in batches and yields a frame after every 201 objects, which spreads the
            // cost over several frames.
            if (_yieldCounter > 200)
            {
                _yieldCounter = 0;
                yield return null;
            }
        }

        listOfInstObjects.Clear();
        fastCleanup = false;
    }

    public bool IsThisBossMode()
    {
        // A bossMode of zero turns boss levels off and also avoids a modulo by zero.
        if (bossMode.runtimeValue == 0)
        {
            return false;
        }
            // Levels are zero-based here: with bossMode 5, playerLevel 4 gives (4 + 1) % 5 = 0, so
            // every fifth level is a boss level.
            int _mod = (playerLevel.runtimeValue + 1) % bossMode.runtimeValue;
        print("MODULOOOOO : " + _mod);
        if (_mod == 0)
        {
            return true;
        }
           
        return false;
    }


    public void SetupBeforeCreate()
    {

        if (IsThisBossMode())
        {
            nbOfLevelParts.RuntimeValue = 1;
        }
        else
        {
            nbOfLevelParts.RuntimeValue = 3;
        }
        // The scheme and the mesh both cycle with the level; with 4 schemes, level 6 uses scheme
        // 2.
        int _colorIndex = playerLevel.runtimeValue % colorSchemes.Length;
        Material[] _currentScheme = colorSchemes[_colorIndex].materialColors;
        colorQty = 0;
        if (IsThisBossMode())
        {
            _currentScheme = bossColorScheme.materialColors;
        }

        // Picks the group with the highest baseLevel that is not above the player level. With
        // groups at 0, 5 and 10 and level 7, the group at 5 wins. If no group qualifies, colorQty
        // stays 0.
        DifficultyGroup _finalGroup = null;
        int _maxLevel = -1;
        for (int i = 0; i < listOfDiffGroup.Length; i++)
        {

            if (listOfDiffGroup[i].baseLevel <= playerLevel.runtimeValue && listOfDiffGroup[i].baseLevel > _maxLevel)
            {
                _finalGroup = listOfDiffGroup[i];
                _maxLevel = _finalGroup.baseLevel;
            }
        }

        if (_finalGroup != null)
        {
            Debug.Log(string.Format("Selected diffgroup for level {0}", _finalGroup.baseLevel));
            switch (gamePhase.runtimeValue)
            {
                case 0:
                    colorQty = _finalGroup.numberOfColor0;
                    break;
                case 1:
                    colorQty = _finalGroup.numberOfColor1;
                    break;
                case 2:
                    colorQty = _finalGroup.numberOfColor2;
                    break;
                default:
                    // Phases beyond 2 reuse the colour count of phase 2.
                    colorQty = _finalGroup.numberOfColor2;
                    break;
            }
            
        }

        // Boss mode
        if (IsThisBossMode())
        {
            // Boss levels use every material of the boss scheme, whatever the difficulty group
            // says.
            colorQty = _currentScheme.Length;
        }

        colorMaterials = new Material[colorQty];

        
        // Takes the first colorQty materials of the scheme, so the scheme needs at least that many
        // entries.
        for (int i = 0; i < colorMaterials.Length; i++)
        {
            colorMaterials[i] = _currentScheme[i];
        }

        int _meshIndex = playerLevel.runtimeValue % meshList.Length; 
        meshToCreate = meshList[_meshIndex];
    }

    IEnumerator DelayedDestroy()
    {

        // Chest endings skip the shrink and only pause 0.5 s. Other endings shrink every unit in
        // parallel and wait 1.5 s, which covers the 1 s start delay plus the 0.5 s tween.
        if (PlayerClick.instance.isChestEnding.runtimeValue)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            if (listOfInstObjects.Count > 0)
            {
                float _destroyTime = 0;

                for (int i = 0; i < listOfInstObjects.Count; i++)
                {

                    StartCoroutine(SmallRoutine(listOfInstObjects[i].ChildTransform));
                }


                _destroyTime = PlayerClick.instance.isChestEnding.runtimeValue ? 0.5f : 1.5f;
                yield return new WaitForSeconds(_destroyTime);
            }
        }
          
    }

    IEnumerator SmallRoutine(Transform _toScale)
    {
        float _minTime = PlayerClick.instance.isChestEnding.runtimeValue ? 0.1f : 1f;
        // Outside phase 0 each unit waits before shrinking: 1 s normally, 0.1 s on a chest ending.
        if (gamePhase.runtimeValue != 0)
        {
            yield return new WaitForSeconds(_minTime);
        }
        float _time = 0.5f;
        float _baseTime = 0;
        while (_time > _baseTime)
        {
            // Scale falls linearly from 1 toward 0 over 0.5 s of frame time; 0.25 s in, the scale
            // is 0.5.
            float _value = Mathf.Lerp(1, 0, _baseTime / _time);
            _toScale.localScale = Vector3.one * _value;
            _baseTime += Time.deltaTime;
            yield return null;
        }
    }


    void BuildFromVerticles()
    {

        Vector3[] _listOfVertex = meshToCreate.vertices;
        finalVertexList.Clear();
        // A mesh stores the same position several times where faces meet with different normals or
        // UVs. The HashSet keeps one entry per exact position, so a cube's 24 vertices yield 8
        // units.
        HashSet<Vector3> _tempHashSet = new HashSet<Vector3>();

        for (int i = 0; i < _listOfVertex.Length; i++)
        {
            _tempHashSet.Add(_listOfVertex[i]);
        }

        finalVertexList = new List<Vector3>(_tempHashSet);

        print("Number Of Vertex: " + finalVertexList.Count);
    }

    IEnumerator InstantiateBaseObjects()
    {
        int _yieldCounter = 0;
        for (int i = 0; i < finalVertexList.Count; i++)
        {
           
            // Every unit starts at colour 0; ColorObjects later recolours patches of them.
            UnitScript _unit = Manager_Storage.NewInstantiate(baseColorObject.gameObject).GetComponent<UnitScript>();
            _unit.transform.parent = shapeParent;
            _unit.transform.rotation = Quaternion.identity;
            _unit.ResetBall();
            
            _unit.CallIntroAnimation();
            _unit.ChangeColor(0, true);
            // The vertex is added as a plain offset to this object's position, so this object's
            // rotation and scale do not change the layout.
            _unit.SelfTransform.position = finalVertexList[i] + this.transform.position;
            
            listOfInstObjects.Add(_unit);
            _yieldCounter++;
            // Spawns 50 units per frame so no single frame does all the work.
            if(_yieldCounter >= 50)
            {
                _yieldCounter = 0;
                yield return null;
            }
        }


        // Neighbour lookup waits until every unit is placed and one more frame has passed, and
        // then runs in batches of 200 per frame.
        yield return null;
        _yieldCounter = 0;

        for (int i = 0; i < listOfInstObjects.Count; i++)
        {

            listOfInstObjects[i].SetAdjacentUnit();
            _yieldCounter++;
            if (_yieldCounter >= 200)
            {
                _yieldCounter = 0;
                yield return null;
            }
        }
    }

    IEnumerator DelayObject()
    {
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(ColorObjects());
    }

    IEnumerator ColorObjects()
    {

       
        int _toAttribute = 0;

        // The very first phase of the very first level keeps every unit at colour 0 and also skips
        // the isolation checks.
        if (playerLevel.runtimeValue == 0 && gamePhase.runtimeValue == 0)
        {
          
            
            yield break;
        }
      


        PatchSizeNumber goodPatchNumber = null;
        // Picks the patch entry with the fewest colours that still covers colorQty, among entries
        // under 10. With entries for 3, 4 and 6 colours and colorQty 4, the 4 entry is used. If
        // nothing matches, units keep colour 0 but the checks below still run.
        int _minMatchValue = 10;
        for (int i = 0; i < listOfPatchSize.Length; i++)
        {
            
            if (listOfPatchSize[i].numberOfColor >= colorQty && listOfPatchSize[i].numberOfColor < _minMatchValue)
            {
                goodPatchNumber = listOfPatchSize[i];
                _minMatchValue = goodPatchNumber.numberOfColor;
            }
        }


        if (goodPatchNumber != null)
        {
            for (int i = 0; i < goodPatchNumber.patchCount; i++)
            {
                // Each patch centres on a random unit and recolours every collider on collideMask
                // within patchSize of it, so later patches can overwrite earlier ones.
                int _finalRand = Random.Range(0, listOfInstObjects.Count);
                Collider[] _colls = Physics.OverlapSphere(listOfInstObjects[_finalRand].transform.position, goodPatchNumber.patchSize, collideMask);

                for (int j = 0; j < _colls.Length; j++)
                {
                    _colls[j].GetComponent<UnitScript>().ChangeColor(_toAttribute, true);
                }

                // Patch colours cycle through the materials: with 3 colours, patches get 0, 1, 2,
                // 0, 1 and so on.
                _toAttribute++;
                if (_toAttribute >= colorMaterials.Length)
                {
                    _toAttribute = 0;
                }
            }
        }

        yield return null;

        // CheckIfIsolated runs over all units twice, each pass in its own frame after the
        // colouring.
        for (int i = 0; i < listOfInstObjects.Count; i++)
        {
           listOfInstObjects[i].CheckIfIsolated();
        }

       
        yield return null;
        for (int i = 0; i < listOfInstObjects.Count; i++)
        {
            listOfInstObjects[i].CheckIfIsolated();
        }
    }

    void SetObjectsTriggers()
    {

        // Walks backwards so that RemoveAt does not skip the entry that shifts into a removed
        // slot; Unity's null comparison also matches destroyed units.
        for (int i = listOfInstObjects.Count - 1; i > -1; i--)
        {
            if(listOfInstObjects[i] == null)
            {
                listOfInstObjects.RemoveAt(i);
            }
        }

        for (int i = 0; i < listOfInstObjects.Count; i++)
        {
            listOfInstObjects[i].selfCollider.isTrigger = true;
        }
    }

    public int GetTotalVertex()
    {
        return finalVertexList.Count;
    }

    public void EnableAllRigidbodies()
    {
        for (int i = 0; i < listOfInstObjects.Count; i++)
        {
            
            // Hands every unit over to physics by turning gravity on and kinematic off.
            listOfInstObjects[i].selfRigid.useGravity = true;
            listOfInstObjects[i].selfRigid.isKinematic = false;
        }
    }
    public Material[] GetListOfMaterials()
    {
        return colorMaterials;
    }

    public void CallJuicyGameStart()
    {
        Debug.Log("Juicy GameStart called from Raycast");
        // Reports a running stage number: level 2 with 3 parts in phase 1 gives 2 * 3 + 2 = 8.
        Juicy.JalvaTix.NotifyGameStart(playerLevel.runtimeValue * nbOfLevelParts.runtimeValue + (gamePhase.runtimeValue +1));
    }

    public void ColorAllBalls()
    {
        for (int i = 0; i < listOfInstObjects.Count; i++)
        {
            // Only units of another colour are recoloured and animated.
            if(listOfInstObjects[i].color != PlayerClick.instance.colorOfThrowBall)
            {
                listOfInstObjects[i].ChangeColor(PlayerClick.instance.colorOfThrowBall, false);
                listOfInstObjects[i].CallAnimationNew(PlayerClick.instance.colorOfThrowBall, true);
            }
        }
    }

    public void DisplayTutoBossMode()
    {
        Debug.Log("CHECH DE BOSS MODE POUR LE TUTO");
        tutoParent.SetActive(true);
        if (IsThisBossMode())
        {
            bossTutoText.SetActive(true);
            tutoText.SetActive(false);
        }
        else
        {
            bossTutoText.SetActive(false);
            tutoText.SetActive(true);
        }

    }

}

/// <summary>
/// Materials indexed by colour number; SetupBeforeCreate copies the first colorQty entries.
/// </summary>
[System.Serializable]
public class ColorScheme
{
    public Material[] materialColors;
}

[System.Serializable]
public class EnvBiome
{
    public GameObject[] islands;
}

[System.Serializable]
public class WeatherBiome
{
    public Color skyBoxColor;
    public Material waterMat;
    public Color fogColor;
    public Color cloudColor;
}
