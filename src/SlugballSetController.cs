/*
 * Returns the configured set at an index, or null past the array's end.
 */
using UnityEngine;

public class SlugballSetController : MonoBehaviour {

	public SlugballSet[] SlugballSets;

	public SlugballSet getSet(int index) {
		if(index < SlugballSets.Length){
			return SlugballSets[index];
		}else{
			return null;
		}
	}

}
