/*
 * Pairs a command string with a dOutputDraw delegate; show starts false.
 */
using UnityEngine;

public class DebugOutput
{
	public dOutputDraw func;
	
	public string command = string.Empty;
	
	public bool show = false;
	
	public DebugOutput ()
	{
	}
}
