using UnityEngine;

/// <summary>
/// The game's version, set in the scene on the object tagged "Version"; BetaLog writes it into each
/// log.
/// </summary>
public class Version : MonoBehaviour {

	public string version = string.Empty;

	public string getVersion() {
		return version;
	}
}
