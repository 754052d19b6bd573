/*
 * Spawns tinted particle effects at slugball positions, one ball after another. Each effect emits
 * for a given time, then stops and is destroyed. The ArrayList overload acts only for PLACE_FX and
 * the array overload only for DELETE_FX; with any other type every ball is skipped. Both run as
 * coroutines, so the caller must start them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class PlacingFX : MonoBehaviour {

	public GameObject PlaceFX;
	public GameObject DeleteFX;
	
	
	// Show Particle effeckt at setting slugballs 
	// pType = FX-Type, slugballList = list of slugballs who have to get the effect, color = color of the fx, delay = how long should the effeck be played, zOffset = offset for higher/lower effect
	public IEnumerator PlayFX(ParticleType pType, ArrayList slugballList, Color color, float delay, float zOffset){
		// Iterates a clone so the caller can change slugballList while the coroutine is suspended
		// across yields without breaking the enumeration.
		ArrayList copyList = (ArrayList)slugballList.Clone();
		foreach(Slugball ball in copyList){

			if(pType== ParticleType.PLACE_FX){
					float alpha = 0.05f;

					GameObject effekt = (GameObject)Instantiate(PlaceFX, new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z + zOffset), Quaternion.identity);

					ParticleAnimator[] pAnimator = 	effekt.GetComponentsInChildren<ParticleAnimator>();

					// Five colour keys with alphas 0.05, 0.7, 1.0, 0.7, 0.05 make each particle
					// fade in to full opacity and back out in the given colour.
					Color[] slimeColor = new Color[5];
					for(int i = 0; i < 5; i++){
						if(i == 1 || i == 3){
							alpha = 0.7f;
						} else if(i == 2) {
							alpha = 1.0f;
						} else {
							alpha = 0.05f;
						}
						slimeColor[i] = new Color(color.r, color.g, color.b, alpha);
					}

					foreach(ParticleAnimator pAnim in pAnimator){
						pAnim.colorAnimation = slimeColor;
					}
					ParticleEmitter[] pEmitter = 	effekt.GetComponentsInChildren<ParticleEmitter>();
					foreach(ParticleEmitter pEmit in pEmitter){
						pEmit.emit = true;
					}
					// The yield sits inside the per-ball loop, so the next ball's effect starts
					// only after this one's delay; three balls with delay 0.5 take about 1.5
					// seconds.
					yield return new WaitForSeconds(delay);
					foreach(ParticleEmitter pEmit in pEmitter){
						pEmit.emit = false;
					}
					// Zeit vom FX bis zum Zerstören
					Destroy (effekt, 2);	
				}
			}

	}

	/// <summary>
	/// Same steps as the ArrayList overload, but it iterates the passed array directly without
	/// copying.
	/// </summary>
	public IEnumerator PlayFX(ParticleType pType, Slugball[] slugballList, Color color, float delay, float zOffset){
		foreach(Slugball ball in slugballList){
			if(pType== ParticleType.DELETE_FX){
				float alpha = 0.05f;
				GameObject effekt = (GameObject)Instantiate(DeleteFX, new Vector3
				                                            (ball.transform.position.x, ball.transform.position.y, 	ball.transform.position.z + zOffset), Quaternion.identity);

				ParticleAnimator[] pAnimator = 	effekt.GetComponentsInChildren<ParticleAnimator>();
				Color[] slimeColor = new Color[5];
				for(int i = 0; i < 5; i++){
					if(i == 1 || i == 3){
						alpha = 0.7f;
					} else if(i == 2) {
						alpha = 1.0f;
					} else {
						alpha = 0.05f;
					}
					slimeColor[i] = new Color(color.r, color.g, color.b, alpha);
				}

				foreach(ParticleAnimator pAnim in pAnimator){
					pAnim.colorAnimation = slimeColor;
				}
				ParticleEmitter[] pEmitter = 	effekt.GetComponentsInChildren<ParticleEmitter>();
				foreach(ParticleEmitter pEmit in pEmitter){
					pEmit.emit = true;
				}
				yield return new WaitForSeconds(delay);
				foreach(ParticleEmitter pEmit in pEmitter){
					pEmit.emit = false;
				}
				// Zeit vom FX bis zum Zerstören
				Destroy (effekt, 2);	
			}
		}
		
	}
}
