/*
 * Starts the built Player program as a child process, writes a script to its standard input
 * followed by 'quit', and returns everything it printed to standard output. Each run gets a fresh
 * data folder through SOCIALREWARD_DATA, unless a device folder is passed in so runs can share
 * saved state. The assembly attribute makes all tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the program as a person would: stubs/Player with a script on standard input.</summary>
public static class PlayerRun
{
	public static string NewDevice()
	{
		// A unique temp folder per call, so each run starts with no saved state.
		string dir = Path.Combine(Path.GetTempPath(), "socialreward-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string script, string device = null, Dictionary<string, string> env = null)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory
		};
		info.Environment["SOCIALREWARD_DATA"] = device ?? NewDevice();
		if (env != null) foreach (var e in env) info.Environment[e.Key] = e.Value;
		using (var p = Process.Start(info))
		{
			// Standard error is drained and discarded in the background, so a full error pipe
			// cannot block the child while standard output is read to the end.
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			// Carriage returns are removed so scripts with Windows line endings send the same
			// lines, and the trailing quit ends the program.
			p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			// Output is read to the end before waiting; if the process has not exited within two
			// minutes, the test fails.
			Assert.True(p.WaitForExit(120000), "the player did not stop");
			return output;
		}
	}
}
