using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour {

	public bool gravity;
	private Vector3 dir;

	public float speed=30f;

	public Vector3 rotation=Vector3.forward;

	public Vector3 axis=Vector3.forward;

	// Use this for initialization
	void Start () {
		dir=new Vector3(Random.Range(0,360.0f),Random.Range(0,360.0f),Random.Range(0,360.0f));
		// Scaling by rotation keeps random angles only on axes whose component is nonzero, so the
		// default forward randomizes z alone.
		dir.Scale(rotation);
		transform.localEulerAngles= dir;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(axis* speed* Time.deltaTime, Space.Self);
	}
}
