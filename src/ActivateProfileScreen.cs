using UnityEngine;

public class ActivateProfileScreen : MonoBehaviour {
}
