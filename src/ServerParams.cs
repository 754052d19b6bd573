/*
 * Groups six public delegate fields, one per server operation, into one object.
 */
using UnityEngine;

public class ServerParams{
public dAccountCreateFinish Afunc;
public dGetLevelListFinish LLfunc;
public dGetLevelInfoFinish LIfunc;
public dGetLevelDataFinish LDfunc;
public dRateLevelFinish Rfunc;
public dPostLevelFinish Pfunc;
}
