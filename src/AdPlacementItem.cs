/*
 * Component whose handlers only log its GameObject name on OnFailed or OnSuccess.
 */
using UnityEngine;

public class AdPlacementItem : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	public void OnFailed()
	{
		Debug.Log(this.gameObject.name + ":OnFailed");
	}
	public void OnSuccess()
	{
		Debug.Log(this.gameObject.name + ":OnSuccess");
	}
}
