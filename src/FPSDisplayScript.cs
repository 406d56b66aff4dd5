using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{

	private float timeA;

	public int fps;
	public int lastFPS;

	public GUIStyle textStyle;

	// Use this for initialization
	void Start ()
	{
		timeA = Time.time;
		DontDestroyOnLoad (this);
	}

	// Update is called once per frame
	void Update ()
	{
		if (Time.time - timeA <= 1) {
			fps++;
		} else {
			// Adds 1 for the frame that closes the one-second window, which is not counted in fps.
			lastFPS = fps + 1;
			timeA = Time.time;
			fps = 0;
		}
	}

	void OnGUI ()
	{
		GUI.Label (new Rect (450, 10, 30, 30), "FPS:" + lastFPS, textStyle);
	}
}
