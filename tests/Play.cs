using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host as a player would: a script of typed commands, its own data folder, the language
/// and the server given, and gives back what it printed.
/// </summary>
public class Play
{
	public string data = Directory.CreateTempSubdirectory("picross").FullName;
	public string lang = "en";
	public string server = null;

	public string run(params string[] pLines)
	{
		string lScript = Path.Combine(data, "script.txt");
		File.WriteAllLines(lScript, pLines);
		ProcessStartInfo lStart = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), lScript });
		lStart.RedirectStandardOutput = true;
		lStart.RedirectStandardError = true;
		lStart.Environment["PICROSS_DATA"] = data;
		lStart.Environment["PICROSS_LANG"] = lang;
		if (server != null)
		{
			lStart.Environment["TUESDAY_SERVER"] = server;
		}
		using Process lProcess = Process.Start(lStart);
		string lError = null;
		lProcess.ErrorDataReceived += (s, e) => lError += e.Data;
		lProcess.BeginErrorReadLine();
		string lOut = lProcess.StandardOutput.ReadToEnd();
		Assert.True(lProcess.WaitForExit(60000), "host did not end");
		return lOut + lError;
	}

	/// <summary>The colour index of each cell of a level's solution (-1 empty), and its column count.</summary>
	public static int[] solution(string pXml, out int pColumns)
	{
		pColumns = Regex.Matches(pXml, "<column").Count;
		int[] lCells = Enumerable.Repeat(-1, Regex.Matches(pXml, "<line").Count * pColumns).ToArray();
		MatchCollection lColors = Regex.Matches(pXml, "<colors[^>]*>([^<]*)<");
		for (int i = 0; i < lColors.Count; i++)
		{
			foreach (string lCell in lColors[i].Groups[1].Value.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				lCells[int.Parse(lCell)] = i;
			}
		}
		return lCells;
	}

	/// <summary>The XML of a level shipped in Resources/Levels.</summary>
	public static string level(int pLevel)
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "level_" + pLevel + ".xml"));
	}

	/// <summary>Commands painting a level's solution: per colour its button, then one drag per line.</summary>
	public static string[] paint(string pXml)
	{
		int[] lCells = solution(pXml, out int lColumns);
		List<string> lCommands = new List<string>();
		for (int c = 0; c <= lCells.Max(); c++)
		{
			lCommands.Add("tap btColor" + c);
			foreach (IGrouping<int, int> lLine in Enumerable.Range(0, lCells.Length).Where(i => lCells[i] == c).GroupBy(i => i / lColumns))
			{
				lCommands.Add("drag " + string.Join(" ", lLine.Select(i => "Board/slot_" + lLine.Key + "_" + (i % lColumns))));
			}
		}
		return lCommands.ToArray();
	}

	/// <summary>The lines printed by each `show` command, in order.</summary>
	public static string[] shows(string pOut)
	{
		return pOut.Split("\n> show").Skip(1).Select(s => s.Split("\n> ")[0]).Select(s => s.Contains('\n') ? s.Substring(s.IndexOf('\n') + 1) : "").ToArray();
	}

	/// <summary>Writes PlayerPrefs before a run, e.g. a tutorial state reached earlier.</summary>
	public void prefs(string pJson)
	{
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), pJson);
	}

	/// <summary>Reads PlayerPrefs as the last run saved them.</summary>
	public JsonObject prefs()
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"))).AsObject();
	}
}
