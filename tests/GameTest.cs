using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Base of every test: a fresh copy of data/ as the working directory and a fresh stand-in engine.
/// Tests run one at a time (xunit.runner.json), since the game keeps paths and PlayerPrefs there.
/// </summary>
public abstract class GameTest : IDisposable
{
	public static readonly string Root = FindRoot();
	protected readonly string Dir;

	protected GameTest()
	{
		Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		CopyDir(Path.Combine(Root, "data"), Dir);
		Directory.SetCurrentDirectory(Dir);
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.SetCurrentDirectory(Path.GetTempPath());
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}

	// The repository root: the folder above this source file's tests/ folder, wherever the build went.
	static string FindRoot([CallerFilePath] string self = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(self));
	}

	static void CopyDir(string from, string to)
	{
		Directory.CreateDirectory(to);
		if (!Directory.Exists(from)) return;
		foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (var d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
	}
}
