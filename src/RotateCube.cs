using UnityEngine;

public class RotateCube : MonoBehaviour
{
	public int Degree_per_second;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Scaling by deltaTime makes the speed frame-rate independent, so a value of 90 gives a
		// quarter turn per second.
		transform.Rotate(Vector3.up, Degree_per_second * Time.deltaTime);
	}
}
