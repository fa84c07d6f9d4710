using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

/// <summary>Starts the example host, types the commands, and splits what it prints by command.</summary>
public static class Host {

	/// <summary>Quick race on track 1; Racing also waits out the countdown.</summary>
	public static readonly string[] ToTrack = { "press menuQuick", "press trackSelect1", "press bikeMenuPlay" };
	public static readonly string[] Racing = ToTrack.Append("frames 160").ToArray();

	public static string[] Run(string[] before, params string[] commands) {
		return Run(before.Concat(commands).ToArray());
	}

	/// <summary>Item 0 is what the start printed; item i what command i printed, echo left out.</summary>
	public static string[] Run(params string[] commands) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", System.IO.Path.Combine(AppContext.BaseDirectory, "Example.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
		};
		using Process host = Process.Start(start);
		host.ErrorDataReceived += (sender, e) => { };
		host.BeginErrorReadLine();
		host.StandardInput.Write(string.Join("\n", commands) + "\n");
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		List<string> answers = new List<string> { "" };
		foreach (string line in output.Split('\n', StringSplitOptions.RemoveEmptyEntries)) {
			if (line.StartsWith("> ")) answers.Add(""); else answers[^1] += line + "\n";
		}
		return answers.ToArray();
	}
}
