using UnityEngine;

/// <summary>
/// Play time of a level. Tick adds the frame time while the clock runs.
/// </summary>
public class Clock {
	
	private float time = 0f;
	private bool running = false;
	
	public void Set(int minutes, int seconds) {
		time = minutes * 60 + seconds;
	}
	
	public void StartClock() {
		running = true;
	}
	
	public void StopClock() {
		running = false;
	}
	
	public void Tick() {
		if(running) {
			time += Time.deltaTime;
		}
	}
	
	public int getTimeInSeconds() {
		return (int)time;
	}
	
	/// <summary>
	/// "mm:ss"; 75 seconds give "01:15".
	/// </summary>
	public string getTimeFormated() {
		int seconds = getTimeInSeconds();
		return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}
}
