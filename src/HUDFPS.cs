/*
 * Shows a frames-per-second readout colored by speed. Update sums per-frame rates over
 * updateInterval seconds, then averages them into fpsText and currentColor, which OnGUI draws
 * every frame.
 */
using UnityEngine;
 
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
 
	private float accum; 
	private int frames; 
	private float timeleft; 
 
	private Color currentColor = Color.yellow;
	private string fpsText;
 
	void Start()
	{
		if( !GetComponent(typeof(GUIText)) )
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds timeScale divided by the frame time, so a 0.02 s frame at normal time scale adds
		// 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
 
		if( timeleft <= 0.0 ) 
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			fpsText = System.String.Format("{0:F2} FPS",fps);
			
			// Below 10 shows red, 10 to under 30 yellow, and 30 or more green.
			if(fps < 10)
				currentColor = Color.red;
			else 
				if(fps < 30)
					currentColor = Color.yellow;
				else
					currentColor = Color.green;
				
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
 
    void OnGUI()
	{
		GUI.color = currentColor;
		GUI.Label(new Rect(150, 0, 100, 50), fpsText);
	}
}
