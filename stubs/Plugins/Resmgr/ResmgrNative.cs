// Replacement for the ResmgrNative resource downloader (outside package): fetches the server's version list
// (allver.ver.txt) over HTTP, compares it with the local list (vercache.ver.txt) in persistentDataPath/vercache and
// downloads changed files there. HTTP runs in tasks; Update() polls them and calls back on the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class ResmgrNative {
	public class TaskState {
		public long totlesize, tasksize, downloadsize;
		public int taskcount, downloadcount;
		public void Clear() { totlesize = tasksize = downloadsize = 0; taskcount = downloadcount = 0; }
	}

	struct Job { public LocalVersion.ResInfo info; public Action<LocalVersion.ResInfo> onDone; public bool record; }

	// One HTTP GET with retries; received counts the bytes so far.
	class Fetch {
		public readonly string url;
		public Job job;
		public long received;
		public Task<byte[]> task;
		int triesLeft;

		public Fetch(string url, int tries) { this.url = url; triesLeft = tries; Start(); }

		void Start() {
			triesLeft--;
			Interlocked.Exchange(ref received, 0);
			task = Task.Run(Get);
		}

		async Task<byte[]> Get() {
			using (HttpResponseMessage resp = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead)) {
				resp.EnsureSuccessStatusCode();
				using (Stream s = await resp.Content.ReadAsStreamAsync()) {
					var ms = new MemoryStream();
					var buf = new byte[65536];
					int n;
					while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); Interlocked.Add(ref received, n); }
					return ms.ToArray();
				}
			}
		}

		// True once it is over: done, or failed with no tries left.
		public bool Poll() {
			if (!task.IsCompleted) return false;
			if (!task.IsCompletedSuccessfully && triesLeft > 0) { Start(); return false; }
			return true;
		}

		public Exception Error {
			get {
				if (task.IsCompletedSuccessfully) return null;
				return task.IsFaulted ? task.Exception.GetBaseException() : new TimeoutException("timed out: " + url);
			}
		}
	}

	const string ServerListName = "allver.ver.txt";
	const string LocalListName = "vercache.ver.txt";
	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

	public static readonly ResmgrNative Instance = new ResmgrNative();
	public readonly TaskState taskState = new TaskState();

	string baseUrl;
	int tries = 1;
	bool checkFiles;
	Dictionary<string, LocalVersion.ResInfo> serverList = new Dictionary<string, LocalVersion.ResInfo>();
	Fetch init;
	Action<Exception> onInit;
	readonly Queue<Job> queue = new Queue<Job>();
	Fetch current;
	long doneSize;
	Action onAllDone;

	static string CacheRoot { get { return Application.persistentDataPath + "/vercache"; } }
	static string LocalListPath { get { return CacheRoot + "/" + LocalListName; } }

	// Fetches the server list from url; onInit gets null or the error from a later Update().
	// checkFiles: a resource whose file is missing from the cache also counts as needing download.
	public void BeginInit(string url, Action<Exception> onInit, IEnumerable<string> groups, int retryCount, bool checkFiles) {
		baseUrl = url.EndsWith("/") ? url : url + "/";
		tries = Math.Max(1, retryCount + 1);
		this.checkFiles = checkFiles;
		this.onInit = onInit;
		init = new Fetch(baseUrl + ServerListName, tries);
	}

	public IEnumerable<LocalVersion.ResInfo> GetNeedDownloadRes(IEnumerable<string> groups) {
		var local = LocalVersion.Load(LocalListPath);
		var need = new List<LocalVersion.ResInfo>();
		var wanted = new HashSet<string>(groups);
		foreach (LocalVersion.ResInfo r in serverList.Values) {
			if (!wanted.Contains(r.group)) continue;
			LocalVersion.ResInfo old;
			if (!local.TryGetValue(r.path, out old) || old.hash != r.hash || checkFiles && !File.Exists(CacheRoot + "/" + r.path)) {
				need.Add(r);
				taskState.totlesize += r.size;
				taskState.taskcount++;
			}
		}
		return need;
	}

	internal void Enqueue(LocalVersion.ResInfo info, Action<LocalVersion.ResInfo> onDone, bool record) {
		if (current == null && queue.Count == 0) doneSize = 0;
		taskState.tasksize += info.size;
		queue.Enqueue(new Job { info = info, onDone = onDone, record = record });
	}

	// Called back from Update() once every queued download is in.
	public void WaitForTaskFinish(Action onFinish) { onAllDone = onFinish; }

	// Waits at most 50 ms for a running request, so a frame loop faster than real time still sees requests finish.
	public void Update() {
		Fetch running = init ?? current;
		if (running != null) ((IAsyncResult)running.task).AsyncWaitHandle.WaitOne(50);
		if (init != null && init.Poll()) {
			Fetch f = init;
			init = null;
			Exception err = f.Error;
			if (err == null) {
				try { serverList = LocalVersion.Parse(Encoding.UTF8.GetString(f.task.Result)); } catch (Exception e) { err = e; }
			}
			if (onInit != null) onInit(err);
		}
		if (current == null && queue.Count > 0) {
			Job j = queue.Dequeue();
			current = new Fetch(baseUrl + j.info.path, tries) { job = j };
		}
		if (current != null) {
			taskState.downloadsize = doneSize + Interlocked.Read(ref current.received);
			if (current.Poll()) {
				Fetch f = current;
				current = null;
				Finish(f);
			}
		}
		if (current == null && queue.Count == 0 && onAllDone != null) {
			Action cb = onAllDone;
			onAllDone = null;
			cb();
		}
	}

	void Finish(Fetch f) {
		LocalVersion.ResInfo info = f.job.info;
		try {
			if (f.Error != null) throw f.Error;
			byte[] data = f.task.Result;
			if (Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data)).ToLowerInvariant() != info.hash) throw new InvalidDataException("hash differs from the version list");
			string file = CacheRoot + "/" + info.path;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file + ".part", data);
			File.Move(file + ".part", file, true);
			if (f.job.record) {
				var local = LocalVersion.Load(LocalListPath);
				local[info.path] = info;
				LocalVersion.Save(LocalListPath, local);
			}
			doneSize += info.size;
			taskState.downloadcount++;
		} catch (Exception e) {
			Debug.LogError("download failed: " + f.url + ": " + e.Message);
		}
		taskState.downloadsize = doneSize;
		if (f.job.onDone != null) f.job.onDone(info);
	}

	public static string sizeToString(long size) {
		if (size < 1024) return size + "B";
		if (size < 1024 * 1024) return (size / 1024f).ToString("0.0") + "KB";
		return (size / (1024f * 1024f)).ToString("0.0") + "MB";
	}
}
