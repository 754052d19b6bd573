/*
 * Loads every profile file in Profiles at startup and keeps one profile active for the rest of the
 * game. The active profile is the one named in PlayerPrefs "LastProfile", or else the first one
 * loaded. Other scripts go through it to record level results, save, create, switch and remove
 * profiles. Selecting a profile through LastProfile, CreateProfile or ChangeProfile calls
 * Activate, which copies its zone into PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ProfileManager : MonoBehaviour {

	private Profile activeProfile = null;
	private ArrayList profiles = new ArrayList();

	void Awake(){
		// Survives scene loads, so the loaded profiles and the active choice persist.
		DontDestroyOnLoad(this);
		getProfiles();
	}

	private void getProfiles(){
		// The relative folder is resolved against the working directory; profiles are added in the
		// order GetFiles returns them.
		string[] files = Directory.GetFiles("Profiles", "*.profile");
		foreach(string file in files){
			StreamReader reader = new StreamReader(file);
			Profile p = new Profile();
			p.Load(reader);
			reader.Close();
			profiles.Add(p);
		}

		string name = PlayerPrefs.GetString("LastProfile");
		bool lastProfileExists = false;
		foreach(Profile p in profiles){
			if(name == p.name){
				activeProfile = p;
				p.Activate();
				lastProfileExists = true;
				break;
			}
		}
		//Setze erstes Profil in der liste als aktives.
		if(lastProfileExists){
			ArrayList newList = new ArrayList();
			newList.Add(activeProfile);
			foreach(Profile p in profiles){
				if(p != activeProfile){
					newList.Add(p);
				}
			}
			profiles = newList;
		}
		
		// This fallback neither calls Activate nor updates LastProfile; with no profiles
		// activeProfile stays null.
		if(!lastProfileExists){
			if(profiles.Count > 0){
				activeProfile = (Profile)profiles[0];
			}
		}
	}

	/// <summary>
	/// Ignored when no profile is active.
	/// </summary>
	public void AddLevel(LevelType type, string name, int bestTime, string bestTimeFormated, int price, int energy){
		if(activeProfile != null){
			Debug.Log("AddLevel");
			activeProfile.AddLevel(type, name, bestTime, bestTimeFormated, price, energy);	
		}
	}

	/// <summary>
	/// Repeats the startup lookup, so it can switch the active profile back to LastProfile; names
	/// come back in list order, active first.
	/// </summary>
	public ArrayList getProfileNames(){
		string name = PlayerPrefs.GetString("LastProfile");
		bool lastProfileExists = false;
		foreach(Profile p in profiles){
			if(name == p.name){
				activeProfile = p;
				p.Activate();
				lastProfileExists = true;
				break;
			}
		}
		//Setze erstes Profil in der liste als aktives.
		if(lastProfileExists){
			ArrayList newList = new ArrayList();
			newList.Add(activeProfile);
			foreach(Profile p in profiles){
				if(p != activeProfile){
					newList.Add(p);
				}
			}
			profiles = newList;
		}

		ArrayList list = new ArrayList();
		foreach (Profile p in profiles){
			list.Add(p.name);
		}
		return list;
	}

	public Profile getActiveProfile(){
		return activeProfile;
	}

	/// <summary>
	/// Compares names case-insensitively, so "Slug" is rejected when "SLUG" exists.
	/// </summary>
	public bool isProfileNameValid(string name){
		foreach(Profile p in profiles){
			if(p.name.ToUpper() == name.ToUpper()){
				return false;
			}
		}
		return true;
	}

	public void SaveActiveProfile(){
		if(activeProfile != null){
			Debug.Log("saveProfile");
			StreamWriter writer = new StreamWriter("Profiles/" + activeProfile.name + ".profile");
			activeProfile.Save(writer);
			writer.Close();
		}
	}

	/// <summary>
	/// Writes a file with default values first, then makes the profile active and remembers it as
	/// the last profile.
	/// </summary>
	public void CreateProfile(string name){
		Profile p = new Profile();
		p.name = name;
		StreamWriter writer = new StreamWriter("Profiles/" + name + ".profile");
		p.Save(writer);
		writer.Close();
		profiles.Add(p);
		activeProfile = p;
		p.Activate();
		PlayerPrefs.SetString("LastProfile", p.name);
	}

	/// <summary>
	/// Forgets a deleted profile, which is then no longer active; the caller deletes its file.
	/// </summary>
	public void RemoveProfile(string name){
		Profile p = getProfile(name);
		profiles.Remove(p);
		if(activeProfile == p){
			activeProfile = null;
		}
	}

	public Profile getProfile(string name){
		foreach(Profile p in profiles){
			if(p.name == name){
				return p;
			}
		}
		return null;
	}

	/// <summary>
	/// An unknown name leaves the active profile unchanged.
	/// </summary>
	public void ChangeProfile(string name){
		foreach(Profile p in profiles){
			if(p.name == name){
				activeProfile = p;
				p.Activate();
				PlayerPrefs.SetString("LastProfile", p.name);
				break;
			}
		}
	}

	#region Debug
	
	private void LogEnergyValue(string[] commands){
		
	}
	
	/// <summary>
	/// Acts only with exactly one argument, which must parse as an integer or Parse throws.
	/// </summary>
	private void AddEnergy(string[] commands){
		if(commands.Length == 1){
			int add = int.Parse(commands[0]);
			activeProfile.slugenergy += add;
		}
	}
	
	#endregion
}
