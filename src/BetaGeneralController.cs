using UnityEngine;

public class BetaGeneralController : MonoBehaviour {
}
