using UnityEngine;

/// <summary>
/// Sends FinishZone to every level below the group of the zone picked last.
/// </summary>
public class ZoneCheat : MonoBehaviour { //Cheat zum beenden einer Zone

	public GameObject LevelsTutorial;
	public GameObject LevelsWald;
	public GameObject LevelsWueste;
	public GameObject LevelsMine;
	public GameObject LevelsEis;
	public GameObject LevelsKlo;
	Zones rzone;
	

	public void Activate(Zones zone){ //Merkt sich die aktuell ausgewählte Zone
		rzone = zone;

	}

	public void Deactivate(){ //wird aufgerufen wenn man aus der aktuellen Ansicht rauszommt
	}

	/// <summary>
	/// Reached by message with console arguments, which are ignored; before any Activate call rzone
	/// holds its default value, the first Zones member.
	/// </summary>
	void FinishZone (string[] commands){
		if(rzone == Zones.TUTORIAL){ //die Funktions unten machen aus allen Levels in der Zone gefinished
			// DontRequireReceiver keeps children without a FinishZone method from logging errors.
			LevelsTutorial.BroadcastMessage("FinishZone",SendMessageOptions.DontRequireReceiver);
		}
		else if(rzone == Zones.WALD){
			LevelsWald.BroadcastMessage("FinishZone",SendMessageOptions.DontRequireReceiver);
		}
		else if(rzone == Zones.WUESTE){
			LevelsWueste.BroadcastMessage("FinishZone",SendMessageOptions.DontRequireReceiver);
		}
		else if(rzone == Zones.MINE){
			LevelsMine.BroadcastMessage("FinishZone",SendMessageOptions.DontRequireReceiver);
		}
		else if(rzone == Zones.EIS){
			LevelsEis.BroadcastMessage("FinishZone",SendMessageOptions.DontRequireReceiver);
		}
		else if(rzone == Zones.KLO){
			LevelsKlo.BroadcastMessage("FinishZone",SendMessageOptions.DontRequireReceiver);
		}
			
		}
	}
