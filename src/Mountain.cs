using UnityEngine;

public class Mountain : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Each mountain gets a random turn about the vertical axis only, so copies of one prefab
		// look different but stay upright.
		transform.Rotate(0f, Random.Range(0f,360f), 0f);
	}
	
}
