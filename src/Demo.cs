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
		get { return isDemo && !(GetTimer() > 0f); }
	}
	
	public void StartTimer()
	{
		timeUsed = TimeUsed();
		bTimerRunning = true;
		// Once started the trial counts on through the levels the menu loads.
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Seconds of the trial left.
	/// </summary>
	public float GetTimer()
	{
		return Mathf.Max(0f, TrialTime - (bTimerRunning ? timeUsed : TimeUsed()));
	}
	
	// A stored value the game never writes (below 0 or not a number) counts as the whole trial used.
	private float TimeUsed()
	{
		float used = PlayerPrefs.GetFloat("DemoTimeUsed", 0f);
		return used >= 0f ? used : TrialTime;
	}
	
	void Update()
	{
		if(!isDemo || !bTimerRunning || bIsExpired)
			return;
		timeUsed += Time.deltaTime;
		PlayerPrefs.SetFloat("DemoTimeUsed", timeUsed);
	}
}
