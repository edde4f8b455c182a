/*
 * Controls a thrown or preview ball. It sets the ball's material from Raycaster's list or to the
 * finish material. It also switches the trail particles between world space when enabled and
 * shapeParent space once thrown. SelfTransform caches the Transform on first access.
 */
using UnityEngine;

public class PlayerSphereScript : MonoBehaviour
{
	public GameObject finishBallGameObject;
	public MeshRenderer selfMeshRenderer;

	//particles
	public GameObject trailGameObject;


	Transform selfTransform;

	public Transform SelfTransform
	{
		get 
		{
			if(selfTransform == null)
			{
				selfTransform = GetComponent<Transform>();
			}
			return selfTransform;
		}
	}

	/// <summary>
	/// On enable, the trail is hidden and set to world space; SetPSSpace(false) turns it back on at
	/// throw time.
	/// </summary>
	void OnEnable()
	{
		if(trailGameObject != null)
		{
			trailGameObject.SetActive(false);
			SetPSSpace(true);
		}
	
	}

	public void TurnToColor(int _colorIndex)
	{
		selfMeshRenderer.sharedMaterial = Raycaster.instance.GetListOfMaterials()[_colorIndex];
	}

	public void TurnToFinishBall()
	{
		selfMeshRenderer.sharedMaterial = Raycaster.instance.finishBallMaterial;
	}

	public void SetPSSpace(bool _woldSpace)
	{
		if(trailGameObject == null)
			return;
		
		var main = trailGameObject.GetComponent<ParticleSystem>().main;
		if(_woldSpace)
		{
			main.simulationSpace = ParticleSystemSimulationSpace.World;
		}
		else
		{
			trailGameObject.SetActive(true);
			// Custom space makes trail particles move with shapeParent as the shape is rotated.
			main.simulationSpace = ParticleSystemSimulationSpace.Custom; 
			main.customSimulationSpace = Raycaster.instance.shapeParent;
		}
	}
}
