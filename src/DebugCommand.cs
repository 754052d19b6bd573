/*
 * Holds a command string, empty rather than null by default, with its dCommandActivated delegate.
 */
using UnityEngine;

public class DebugCommand
{
	public dCommandActivated func;
	
	public string command = string.Empty;
	
	public DebugCommand()
	{
		
	}
}
