using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in is one world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example does: its scene builders, the frame loop, the player's commands;
/// what was printed is caught.
/// </summary>
public abstract class Play : IDisposable
{
	readonly TextWriter m_Console = Console.Out;
	readonly StringWriter m_Printed = new StringWriter();
	protected Player Player = new Player();

	protected Play()
	{
		Host.Reset();
		Application.platform = RuntimePlatform.Android;
		Scenes.Register();
		Console.SetOut(m_Printed);
		Player.Start();
	}

	public void Dispose()
	{
		Console.SetOut(m_Console);
		Host.Reset();
	}

	protected void Do(params string[] lines)
	{
		foreach (string line in lines) Player.Do(line);
	}

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string text = m_Printed.ToString();
		m_Printed.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>The screen's lines for the objects whose path is path or ends with /path.</summary>
	static string[] Lines(string path)
	{
		return Player.Screen().Split('\n').Where(l => l.StartsWith(path + ": ") || l.Contains("/" + path + ": ")).ToArray();
	}

	/// <summary>The first such line less its path; null when none is shown.</summary>
	protected static string Shown(string path)
	{
		string line = Lines(path).FirstOrDefault();
		return null == line ? null : line.Substring(line.IndexOf(": ") + 2);
	}

	protected static int Count(string path) { return Lines(path).Length; }

	protected static GameManager Game { get { return GameManagerSingletonBase<GameManager>.Instance; } }
	protected static GlobalManager Global { get { return GlobalManager.Instance; } }

	protected void OpenTheme(int theme) { Do("key Space", "wait 0.6", "click ThemePanel/btn" + theme); }

	protected void StartPuzzle(int theme, int puzzle)
	{
		OpenTheme(theme);
		Do("click PuzzlePanel/btn" + puzzle);
	}

	/// <summary>The screen point of a 5 x 5 puzzle's cell.</summary>
	protected static string Cell(int row, int col) { return (200 + 100 * col) + " " + (1050 - 100 * row); }

	/// <summary>Drags over a run of cells and presses the popup's button.</summary>
	protected void Run(int row, int col, int toRow, int toCol, string button)
	{
		Do("touch " + Cell(row, col), "touch " + Cell(toRow, toCol), "lift", "click TouchPopup/" + button);
	}

	/// <summary>Fills every cell of the first puzzle, Heart, that its picture fills.</summary>
	protected void SolveHeart()
	{
		Run(1, 0, 1, 4, "mark");
		Run(2, 0, 2, 4, "mark");
		Run(3, 1, 3, 3, "mark");
		Run(4, 2, 4, 2, "mark");
		Run(0, 1, 0, 1, "mark");
		Run(0, 3, 0, 3, "mark");
	}
}
