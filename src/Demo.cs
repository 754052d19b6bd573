using UnityEngine;

/// <summary>
/// The demo's trial: counts down the play time it allows once StartTimer is called. The time used
/// is kept in PlayerPrefs, so a restart does not renew it.
/// </summary>
public class Demo : MonoBehaviour {
	
	private const float TrialTime = 3600f;
	public bool isDemo;
	private bool bTimerRunning;
	private float timeUsed;
	
	public bool bIsExpired {
		get { return isDemo && GetTimer() <= 0f; }
	}
	
	public void StartTimer()
	{
		timeUsed = PlayerPrefs.GetFloat("DemoTimeUsed", 0f);
		bTimerRunning = true;
	}
	
	/// <summary>
	/// Seconds of the trial left.
	/// </summary>
	public float GetTimer()
	{
		float used = bTimerRunning ? timeUsed : PlayerPrefs.GetFloat("DemoTimeUsed", 0f);
		return Mathf.Max(0f, TrialTime - used);
	}
	
	void Update()
	{
		if(!isDemo || !bTimerRunning || bIsExpired)
			return;
		int before = (int)timeUsed;
		timeUsed += Time.deltaTime;
		// Saved once a second, and at the end of the trial.
		if((int)timeUsed != before)
			PlayerPrefs.SetFloat("DemoTimeUsed", timeUsed);
	}
}
