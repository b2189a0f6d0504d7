using UnityEngine;

public class ProjectorRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.eulerAngles = new Vector3(90, transform.root.eulerAngles.y, 0);
	}
}
