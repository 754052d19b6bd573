using System;
using System.IO;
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

	static string FindRoot()
	{
		var d = new DirectoryInfo(AppContext.BaseDirectory);
		while (d != null && !File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
		return d.FullName;
	}

	static void CopyDir(string from, string to)
	{
		Directory.CreateDirectory(to);
		if (!Directory.Exists(from)) return;
		foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (var d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
	}
}
