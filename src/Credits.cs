/*
 * Shows credit images as a slideshow on this object's material. On first play it lists the .jpg
 * and .png files in a Credits folder under the working directory, sorts them and loads them one by
 * one with WWW before playing. Update times how long each image stays. FadeOut's tween calls
 * FadeIn when it completes, and FadeIn shows the next image and resets the timer until the images
 * run out.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class Credits : MonoBehaviour {

	public float StayTime;
	public float FadeTime;
	
	Texture2D[] credits;
	
	private bool bFirstTime = true;
	
	private bool bAssetsLoaded;
	
	private float time;
	private bool bIsFading;
	private int imagePos;
	
	private bool bPlayCredits;
	
	private string[] externFiles;
	
	ArrayList fileList = new ArrayList();
	
	public void PlayCredits()
	{
		if(!bAssetsLoaded)
		{
			// Called again while the files load, it leaves playing to the running loader.
			if(credits != null)
			{
				return;
			}
			string path = System.IO.Path.Combine(Directory.GetCurrentDirectory()+"/", "Credits");
			
			try
			{
				// If the folder is missing, the error is logged and credits becomes an empty
				// array; later calls then return at the credits check without playing.
				externFiles = Directory.GetFiles(path);
			}
			catch(System.Exception e)
			{
				Debug.LogWarning(e);
			}
			finally
			{
				if(externFiles != null)
				{
					foreach(string file in externFiles)
					{
						// The suffix test is case-sensitive, so names ending in .JPG or .PNG are
						// skipped.
						if(file.EndsWith(".jpg") || file.EndsWith(".png"))
						{
							fileList.Add(file);
						}
					}
					fileList.Sort();
				}
				
				credits = new Texture2D[fileList.Count];
			}
			
			if(fileList.Count > 0 && fileList[0] != null)
			{
				StartCoroutine(LoadAssets());
			}
		}
		else
		{
			StartPlaying();
		}
	}
	
	IEnumerator LoadAssets()
    {
		int i = 0;
		
		if(!bAssetsLoaded)
		{
	       foreach(string file in fileList) 
			{
				WWW www = new WWW("file://" + file);
		        yield return www;
				
				credits[i] = www.texture;
				
				i++;
			}
			
			bAssetsLoaded = true;
		}
		
		StartPlaying();
    }
	
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Resets to the first image; bFirstTime makes the next Update call FadeIn right away.
	/// </summary>
	public void StartPlaying()
	{
		imagePos = 0;
		
		bPlayCredits = true;
		
		bFirstTime = true;
	}
	
	public void StopPlaying()
	{
		iTweenTwo.FadeTo(gameObject , iTweenTwo.Hash ("amount"  , 0, "time", 0.5f)); 
		
		bPlayCredits = false;
		time = 0;
	}
		
	private void FadeOut()
	{ 
		iTweenTwo.FadeTo(gameObject , iTweenTwo.Hash ("amount"  , 0, "time", FadeTime, "oncomplete", "FadeIn", "oncompletetarget", gameObject)); 
	}
	
	private void FadeOutLast()
	{ 
		iTweenTwo.FadeTo(gameObject , iTweenTwo.Hash ("amount"  , 0, "time", FadeTime)); 
		
		time = 0;
	}
	
	private void FadeIn()
	{
		if(imagePos < credits.Length)
		{
			renderer.material.SetTexture("_MainTex", credits[imagePos]);
		
			iTweenTwo.FadeTo(gameObject , iTweenTwo.Hash ("amount"  , 1, "time", FadeTime)); 
		}
		else
		{
			Debug.LogWarning("Stop Credits now");
			
			bPlayCredits = false;
			FadeOutLast();
			imagePos = 0;
		}
		
		time = 0;
		
		if(imagePos <= credits.Length)
		{
			imagePos ++;
		}
	}
	
	void Update()
	{
		if(bPlayCredits)
		{
			if(bFirstTime)
			{
				FadeIn();
				bFirstTime = false;
			}
			
	       time += Time.deltaTime;
	       
	       // Once time reaches StayTime, FadeOut is called on each frame until its chained FadeIn
	       // resets time.
	       if(time >= StayTime)
	       {
				FadeOut();
			}
		}
	}
}
