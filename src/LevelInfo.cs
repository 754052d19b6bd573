/*
 * Plain data holders for level details and server replies; status starts at -1 rather than 0, and
 * thumbnails and level data are kept as raw bytes.
 */
using UnityEngine;

public class LevelInfo {
	public string name = string.Empty;
	public string description = string.Empty;
	public string username = string.Empty;
	public byte[] thumbnail;
	public float rating;
	public int energy;
	public int downloads;
}

public class AccountResult{
	public string userID = string.Empty;
	public int status = -1;
}

public class ServerResult{
	public string[] levelIDs;
	public string userID = string.Empty;
	public int status = -1;
	public string name = string.Empty;
	public string description = string.Empty;
	public string username = string.Empty;
	public ServerResultType type;
	public byte[] data;
	public byte[] thumbnail;
	public float rating;
	public int energy;
	public int downloads;
}
