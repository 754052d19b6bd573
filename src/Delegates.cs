using UnityEngine;

public delegate void dAccountCreateFinish(AccountResult result);
public delegate void dGetLevelListFinish(string[] levelIDs);
public delegate void dGetLevelInfoFinish(LevelInfo info);
public delegate void dGetLevelDataFinish(byte[] data);
public delegate void dRateLevelFinish(float rating);
public delegate void dPostLevelFinish(int status);
public delegate void dServerCommunicationFinished(GameObject caller, string result, ServerParams param);

public delegate void dCommandActivated(string[] args);
public delegate void dOutputDraw();
