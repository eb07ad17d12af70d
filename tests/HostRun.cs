using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

// Runs the built host (Host.dll beside the tests) as a child process: a script on stdin, a data
// folder of its own, and what it printed back.
public class HostResult
{
	public string Out;
	public string Err;
	public string DataDir;
	public override string ToString() { return Out + "\n--- stderr ---\n" + Err; }
}

public static class HostRun
{
	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "hostrun-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// dataDir: null for a fresh one (give the same folder again to test what persists across starts).
	// server: the knowledge server's address; by default a closed local port, so the version check fails at once.
	public static HostResult Run(string script, string dataDir = null, int timeoutSeconds = 120, string server = null)
	{
		dataDir = dataDir ?? NewDataDir();
		var psi = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory,
		};
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		psi.Environment["GAME_DATA_DIR"] = dataDir;
		psi.Environment["KNOWLEDGE_SERVER"] = server ?? "http://127.0.0.1:1/";
		var output = new StringBuilder();
		var error = new StringBuilder();
		using (var p = new Process { StartInfo = psi }) {
			p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
			p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (error) error.AppendLine(e.Data); };
			p.Start();
			p.BeginOutputReadLine();
			p.BeginErrorReadLine();
			p.StandardInput.Write(script.Replace("\r", "") + "\n");
			p.StandardInput.Close();
			if (!p.WaitForExit(timeoutSeconds * 1000)) {
				p.Kill(true);
				throw new TimeoutException("host still running after " + timeoutSeconds + " s:\n" + output + "\n--- stderr ---\n" + error);
			}
			p.WaitForExit();
		}
		return new HostResult { Out = output.ToString(), Err = error.ToString(), DataDir = dataDir };
	}

	// The lines `show PATH` printed for PATH (its own line and its component lines).
	public static List<string> Shown(string output, string path)
	{
		var lines = new List<string>();
		bool inside = false;
		foreach (string line in output.Split('\n')) {
			string l = line.TrimEnd('\r');
			if (l.StartsWith(path + ": ")) { inside = true; lines.Clear(); lines.Add(l); }
			else if (inside && l.StartsWith("  ")) lines.Add(l);
			else inside = false;
		}
		return lines;
	}

	// The first of parts that does not follow the previous ones in output, or null when all do.
	public static string MissingInOrder(string output, params string[] parts)
	{
		int at = 0;
		foreach (string part in parts) {
			int i = output.IndexOf(part, at, StringComparison.Ordinal);
			if (i < 0) return part;
			at = i + part.Length;
		}
		return null;
	}
}
