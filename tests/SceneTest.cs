// Test helper: builds Host's scenes and drives them with Host's own commands, one fresh scene a test.
using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName();

	protected SceneTest()
	{
		File.WriteAllText(prefs, "");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
	}

	// Builds scene n afresh and runs the commands; returns all they printed.
	protected string Boot(int scene, params string[] commands)
	{
		Game.Build(scene);
		return Run(commands);
	}

	protected string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Game.Run));
	}

	// The menu, the level select, level n selected and started, as a player does it.
	protected string StartLevel(int level)
	{
		return Boot(1, "wait 8", "click Play", "wait 1", "click Level" + level, "click Play", "wait 8");
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}
}
