using UnityEngine;

public class LoadingCircle : MonoBehaviour {

	private float startTime;
	private float angle;

	// Number of steps
	public int steps = 12;
	
	// Delay in seconds
	public float delay = 0.2f;

	void OnEnable()
	{
		startTime = Time.unscaledTime;
		// Unscaled time keeps it turning while paused. With 12 steps, each 0.2 s tick rotates -30
		// degrees.
		angle = -360f / steps;
	}

	// Update is called once per frame
	void Update ()
	{
		if(Time.unscaledTime > startTime + delay)
		{
			startTime = Time.unscaledTime;
			transform.Rotate(0, 0, angle);
		}
	}
}
