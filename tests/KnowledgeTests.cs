/*
 * Starts a local HTTP server on a free port that serves the repository's stubs/knowledge-server
 * folder, and shares it as a class fixture with the knowledge tests. The browser test runs the
 * host three times on one data folder: a fresh start that downloads and unpacks the package, a
 * second start with empty folders added, and a third with the unpacked data deleted. Each run's
 * output is matched in order with HostRun.MissingInOrder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

// The stand-in knowledge server: `python3 -m http.server` on a free local port serving stubs/knowledge-server.
public class KnowledgeServer : IDisposable
{
	/// <summary>
	/// Base address with a trailing slash, so that file names such as allver.ver.txt can be
	/// appended directly.
	/// </summary>
	public readonly string Url;
	readonly Process process;

	/// <summary>
	/// The constructor returns only once the server answers, so the first test cannot run before
	/// the server is up.
	/// </summary>
	public KnowledgeServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		// Port 0 makes the system pick a free port; the listener is stopped straight away so the
		// server can bind that same number.
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		var psi = new ProcessStartInfo("python3") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		foreach (string a in new[] { "-m", "http.server", "--bind", "127.0.0.1", port.ToString(), "--directory", Dir() }) psi.ArgumentList.Add(a);
		process = Process.Start(psi);
		// The redirected streams are read asynchronously so that a full pipe cannot stall the
		// server.
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
			for (int i = 0; ; i++) {
				// Each try has a 2 s timeout and is followed by a 100 ms sleep. The filter retries
				// only while fewer than 100 tries have failed and the process is still alive, so
				// after the 101st failure, or once the process has exited, the exception escapes
				// and the fixture fails.
				try { http.GetStringAsync(Url + "allver.ver.txt").Wait(); return; }
				catch (Exception) when (i < 100 && !process.HasExited) { Thread.Sleep(100); }
			}
	}

	// The repo's stubs/knowledge-server, found above the tests' folder (or above this source file).
	public static string Dir([CallerFilePath] string source = "")
	{
		// Walks up from the test binaries' folder first, then from the caller's source folder, and
		// returns the first ancestor that holds stubs/knowledge-server.
		foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "stubs", "knowledge-server"))) return Path.Combine(d.FullName, "stubs", "knowledge-server");
		throw new DirectoryNotFoundException("stubs/knowledge-server");
	}

	public void Dispose()
	{
		// Kill(true) ends the server and any children it started; WaitForExit then blocks until
		// the process has gone.
		if (!process.HasExited) process.Kill(true);
		process.WaitForExit();
		process.Dispose();
	}
}

// The knowledge browser: check, download and unpack the newer package, browse topics, sub-topics and articles, and
// (started again) the same version is listed without a download.
public class KnowledgeTests : IClassFixture<KnowledgeServer>
{
	/// <summary>
	/// xUnit builds one server for the whole class before its first test and disposes it after its
	/// last.
	/// </summary>
	readonly KnowledgeServer server;
	public KnowledgeTests(KnowledgeServer server) { this.server = server; }

	/// <summary>
	/// Counts non-overlapping occurrences: "aXbXc" split on "X" gives 3 pieces, so the count is 2.
	/// </summary>
	static int Count(string s, string part) { return s.Split(part).Length - 1; }

	[Fact]
	public void CheckDownloadUnpackAndBrowse()
	{
		HostResult r = HostRun.Run(@"
wait 0.5
click Canvas/Cover/Knowledge
show Canvas/KnowledgeMode/Message
wait 1
show Canvas/KnowledgeMode/Message
click Canvas/KnowledgeMode/Download
show Canvas/KnowledgeMode/ProgressBar
wait 0.02
show Canvas/KnowledgeMode/Message
wait 3
show Canvas/KnowledgeMode/Message
show Canvas/KnowledgeMode/ProgressBar
show Canvas/KnowledgeMode/Topic0/Text
show Canvas/KnowledgeMode/Topic1/Text
show Canvas/KnowledgeMode/Topic2/Text
show Canvas/KnowledgeMode/Topic3
", server: server.Url);
		string missing = HostRun.MissingInOrder(r.Out, "clicked Canvas/Cover/Knowledge", "text=\"正在检查资源版本\"",
			"有(2.5KB)需要更新", "clicked Canvas/KnowledgeMode/Download", "ProgressBar: active=True",
			"下载中:", " /Total 2.5KB", " /Total 1\"", "text=\"下载完成！\"", "ProgressBar: active=False",
			"text=\"交通规则\"", "text=\"驾驶技巧\"", "text=\"安全驾驶\"", "Topic3: active=False");
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
		Assert.Equal(2, Count(r.Err, "ExtraData")); // the bundled copy at the start, the download once

		// A sub-topic with no articles and a topic with no sub-topics, then a second start: nothing new,
		// so the topics are listed at once.
		Directory.CreateDirectory(Path.Combine(r.DataDir, "vercache/knowledge/data/chinese/03_安全驾驶/03_空"));
		// These empty folders go into the first run's unpacked data, so the second start lists an
		// empty fourth sub-topic slot and a fourth topic with nothing under it.
		Directory.CreateDirectory(Path.Combine(r.DataDir, "vercache/knowledge/data/chinese/04_空"));
		// Same data folder, so the cache and version list from the first run persist.
		r = HostRun.Run(@"
wait 0.5
click Canvas/Cover/Knowledge
wait 1
show Canvas/KnowledgeMode/Message
show Canvas/KnowledgeMode/Download
click Canvas/KnowledgeMode/Topic2
show Canvas/KnowledgeList/Topics/Grid
show Canvas/KnowledgeList/Topics/Grid/#1/Selected
show Canvas/KnowledgeList/Topics/Grid/#1/Title
show Canvas/KnowledgeList/Topics/Grid/#2/Selected
show Canvas/KnowledgeList/Article0/Text
show Canvas/KnowledgeList/Article1
click Canvas/KnowledgeList/Article0
show Canvas/KnowledgeList/Content
click Canvas/KnowledgeList/Topics/Grid/#2
show Canvas/KnowledgeList/Article0/Text
click Canvas/KnowledgeList/Topics/Grid/#3
show Canvas/KnowledgeList/Article0
click Canvas/KnowledgeList/Return
show Canvas/KnowledgeMode
wait 1
click Canvas/KnowledgeMode/Topic3
show Canvas/KnowledgeList/Topics/Grid/#1
click Canvas/KnowledgeList/Return
click Canvas/KnowledgeMode/Return
show Canvas/Cover
", r.DataDir, server: server.Url);
		// Topic2 lists three sub-topics with #1 selected. The empty #3 shows no Article0, and
		// Topic3 shows no #1.
		missing = HostRun.MissingInOrder(r.Out, "text=\"最新版本！\"", "Download: active=False", "clicked Canvas/KnowledgeMode/Topic2",
			"Item(Clone),Item(Clone),Item(Clone)", "size=(0,360)", "#1/Selected: active=True", "text=\"安全带\"",
			"#2/Selected: active=False", "text=\"系好安全带\"", "Article1: active=False", "clicked Canvas/KnowledgeList/Article0",
			"Content: active=True", "text=\"发动车辆前系好安全带", "text=\"保持车距\"", "Article0: active=False",
			"clicked Canvas/KnowledgeList/Return", "Canvas/KnowledgeMode: active=True", "clicked Canvas/KnowledgeMode/Topic3",
			"#1: active=False", "Canvas/Cover: active=True");
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
		// This run downloads nothing, throws nothing and unpacks nothing.
		Assert.DoesNotContain("下载中", r.Out);
		Assert.DoesNotContain("Exception", r.Err);
		Assert.Equal(0, Count(r.Err, "ExtraData"));

		// Without the unpacked data and nothing new, the screen settles on the latest version.
		Directory.Delete(Path.Combine(r.DataDir, "vercache/knowledge/data"), true);
		r = HostRun.Run("wait 0.5\nclick Canvas/Cover/Knowledge\nwait 2\nshow Canvas/KnowledgeMode/Message\n", r.DataDir, server: server.Url);
		Assert.True(HostRun.MissingInOrder(r.Out, "text=\"最新版本！\"") == null, r.ToString());
	}
}
