/*
 * Shows the active profile's energy as a shader progress bar and as a number. Energy maps to
 * _Progress as ((energy / 200) * 0.75 + 0.3) * 0.9; for example, 100 gives 0.6075. Calling
 * PlayEnergyAnimation(true) after a new target is set makes Update start AnimateEnergy.
 * AnimateEnergy moves the bar and number from the old values to the new ones and then stores the
 * new values as old.
 */
using UnityEngine;
using System.Collections;

public class EnergyView : MonoBehaviour 
{
	private ProfileManager profileManager;
	private Profile activeProfile;
	
	public float AnimationSpeed = 0.25f;
	
	private float oldEnergy;
	private int oldIntEnergy;
	private float newEnergy;

	/// <summary>
	/// Kept as a float so energy / maxEnergy divides in floating point; energy 0 maps to 0.27 and
	/// 200 to 0.945.
	/// </summary>
	private float maxEnergy = 200.0f;

	private bool bAnimated = false;
	
	public TextMesh EnergyIs;
	public TextMesh EnergyMax;
	
	public float offset = 0.15f;
	
	private void Awake()
	{
		GameObject temp = GameObject.FindWithTag("ProfileManager");
		
		if(temp != null)
		{
			profileManager = (ProfileManager) temp.GetComponent(typeof(ProfileManager));
			
			GetActiveProfile();
		}
	}
	
	private void Start()
	{
		if(activeProfile != null)
		{
			SetFirstEnergy();
			SetViewEnergy();
		}
	}
	
	private int GetCurrentEnergy()
	{
		return activeProfile.slugenergy;
	}
	
	public void SetFirstEnergy()
	{
		oldEnergy = ((GetCurrentEnergy() / maxEnergy) * 0.75f + 0.3f) * 0.9f;
		oldIntEnergy = GetCurrentEnergy();
	}
	
	public void SetCurrentEnergy()
	{
		newEnergy = ((GetCurrentEnergy() / maxEnergy) * 0.75f + 0.3f) * 0.9f;
	}
	
	public void SetNewEnergy(int energy)
	{
		activeProfile.slugenergy = energy;
		newEnergy = ((energy / maxEnergy) * 0.75f + 0.3f) * 0.9f;
	}
	
	/// <summary>
	/// With no arguments it re-reads the profile's energy and animates only when the bar would
	/// grow.
	/// </summary>
	private void SetNewEnergyDebug(string[] commands)
	{
		if(commands.Length == 0)
		{
			SetCurrentEnergy();
			
			if(CheckEnergy())
			{
				PlayEnergyAnimation(true);
			}
		}
	}

	private void CheckAnimationDebug(string[] commands)
	{
		if(commands.Length == 0)
		{
		}
		
		if(commands.Length == 1)
		{
			Debug.Log(commands[0]);
			// int.Parse throws FormatException on text that is not a whole number.
			int value = int.Parse(commands[0]);
			
			SetNewEnergy(value);
			
			bAnimated = true;
		}
	}
	
	private IEnumerator AnimateEnergy()
	{
		int textCount = oldIntEnergy;
		float animEnergy = oldIntEnergy;
		
		float t = 0;
		while(t < 1)
		{
			renderer.material.SetFloat("_Progress", Mathf.Lerp(oldEnergy, newEnergy, t / 1f));

			// For example, going from 10 to 20 the number follows floor(10 + 11t), reaches 20 near
			// t = 0.91 and holds there.
			if(textCount < activeProfile.slugenergy)
			{
				// Lerps toward energy + 1 and takes the floor, so the number reaches the target
				// before t gets to 1. Falling values lerp toward the energy itself for the same end.
				animEnergy = Mathf.Lerp(oldIntEnergy, (activeProfile.slugenergy + 1.0f), t / 1f);
				textCount = (int)Mathf.Floor(animEnergy);
			}
			
			if(textCount > activeProfile.slugenergy)
			{
				animEnergy = Mathf.Lerp(oldIntEnergy, activeProfile.slugenergy, t / 1f);
				textCount = (int)Mathf.Floor(animEnergy);
			}
			
			EnergyIs.text = textCount.ToString();
			
			yield return 0;
			// At an AnimationSpeed of 0.25 this loop runs for about four seconds.
			t += Time.deltaTime * AnimationSpeed;
		}
		
		oldEnergy = newEnergy;
		
		oldIntEnergy = GetCurrentEnergy();
		bAnimated = false;
	}
	
	public void PlayEnergyAnimation(bool state)
	{
		if(state) { 
			bAnimated = true; 
		} else { 
			bAnimated = false; 
		}
	}
	
	private bool CheckEnergy()
	{
		if(newEnergy > oldEnergy)
		{
			return true;
		}
		
		return false;
	}
	
	private void GetActiveProfile()
	{
		activeProfile = profileManager.getActiveProfile();
	}
	
	/// <summary>
	/// Sets the bar and text straight to the current energy without animating, and resets the old
	/// values to match.
	/// </summary>
	public void SetViewEnergy()
	{
		GetActiveProfile();
		SetFirstEnergy();
		
		renderer.material.SetFloat("_Progress", oldEnergy);
		EnergyIs.text = activeProfile.slugenergy.ToString();
		EnergyMax.text = maxEnergy.ToString();
	}
	
	/// <summary>
	/// bAnimated asks for one animation: it is cleared as its coroutine starts, so a request does
	/// not start a new coroutine on every frame.
	/// </summary>
	void Update()
	{
		if(bAnimated)
		{
			bAnimated = false;
			StartCoroutine(AnimateEnergy());
		}
	}
}
