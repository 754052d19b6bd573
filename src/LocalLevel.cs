/*
 * Holds one level record of a profile and converts it to and from a single text line of five
 * '@'-separated fields: type, name, best time, formatted best time and price.
 */
using UnityEngine;
using System;
using System.IO;

public class LocalLevel {

	public string name = string.Empty;
	public int bestTime = -1;
	public string bestTimeFormated = string.Empty;
	public string type = string.Empty;
	public int price;
	public bool played;

	/// <summary>
	/// A line that does not split into exactly five fields leaves the object unchanged.
	/// </summary>
	public void Load(string line){
		string[] split = line.Split('@');
		if(split.Length == 5){
			this.type = split[0];
			this.name = split[1];
			this.bestTime = int.Parse(split[2]);
			this.bestTimeFormated = split[3];
			this.price = int.Parse(split[4]);
			this.played = true;
		}
	}
	
	public void Save(StreamWriter writer){
		writer.WriteLine(type + "@" + name + "@" + bestTime + "@" + bestTimeFormated + "@" + price);
		played = true;
	}

	
	public bool isPlayed(){
		return played;
	}

}
