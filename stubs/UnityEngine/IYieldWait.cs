// Part of the stand-in for the engine's scripting API: a yielded object that makes a coroutine wait until it is done.
namespace UnityEngine
{
	internal interface IYieldWait { bool IsDone { get; } }
}
