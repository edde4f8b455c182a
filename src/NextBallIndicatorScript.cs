/*
 * Keeps a single static instance that shows or hides one indicator object and resets its anchored
 * position on each toggle.
 */
using UnityEngine;

public class NextBallIndicatorScript : MonoBehaviour
{
	public GameObject selfGO;

	public static NextBallIndicatorScript handler;
	public RectTransform selfRectTransform;

	void Awake () 
	{
		if(handler == null)
		{
			handler = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public void SelfState(bool _state)
	{
		selfGO.SetActive(_state);
		selfRectTransform.anchoredPosition = new Vector2(-350, 600);
	}

}
