using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Rules the knowledge job rests on: the version check, the topic folders' language and names.
public class KnowledgeRulesTests : IClassFixture<KnowledgeServer>
{
	readonly KnowledgeServer server;
	public KnowledgeRulesTests(KnowledgeServer server) { this.server = server; }

	// No server: the check stays on "checking" with nothing offered. A cache whose list already names the
	// server's version but lacks the package: the package counts as to download.
	[Theory]
	[InlineData(false, "text=\"正在检查资源版本\"", "Download: active=False")]
	[InlineData(true, "有(2.5KB)需要更新", "Download: active=True")]
	public void VersionCheck(bool serverUp, string message, string download)
	{
		string data = HostRun.NewDataDir();
		if (serverUp) {
			Directory.CreateDirectory(Path.Combine(data, "vercache"));
			File.Copy(Path.Combine(KnowledgeServer.Dir(), "allver.ver.txt"), Path.Combine(data, "vercache", "vercache.ver.txt"));
		}
		HostResult r = HostRun.Run(@"
wait 0.5
click Canvas/Cover/Knowledge
wait 1
show Canvas/KnowledgeMode/Message
show Canvas/KnowledgeMode/Download
show Canvas/KnowledgeMode/Topic0
", data, server: serverUp ? server.Url : null);
		string missing = HostRun.MissingInOrder(r.Out, "clicked Canvas/Cover/Knowledge", message, download, "Topic0: active=False");
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
	}

	// Japanese has no folder: the topics, sub-topics and articles come from english/, named without their
	// "NN_" prefix; back in Chinese the chinese/ folders are listed again.
	[Fact]
	public void TopicsInTheUsersLanguageElseEnglish()
	{
		HostResult r = HostRun.Run(@"
wait 0.5
click Canvas/Cover/Options
select Canvas/Options/Language 2
click Canvas/Options/Return
click Canvas/Cover/Knowledge
wait 1
click Canvas/KnowledgeMode/Download
wait 3
show Canvas/KnowledgeMode/Topic0/Text
show Canvas/KnowledgeMode/Topic2/Text
click Canvas/KnowledgeMode/Topic0
show Canvas/KnowledgeList/Topics/Grid/#2/Title
show Canvas/KnowledgeList/Article1/Text
click Canvas/KnowledgeList/Article1
show Canvas/KnowledgeList/Content
click Canvas/KnowledgeList/Return
click Canvas/KnowledgeMode/Return
click Canvas/Cover/Options
select Canvas/Options/Language 1
click Canvas/Options/Return
click Canvas/Cover/Knowledge
wait 0.1
show Canvas/KnowledgeMode/Topic0/Text
", server: server.Url);
		string missing = HostRun.MissingInOrder(r.Out, "selected 2 = 日本語", "text=\"traffic rules\"", "text=\"safety\"",
			"text=\"lights\"", "text=\"give way\"", "text=\"Give way sign:", "selected 1 = 中文", "text=\"交通规则\"");
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
	}
}

// KnowledgeFile.ExtraData unpacks <cache>/NAME/data.upk into NAME/data, emptied first; a damaged package
// is only logged and writes nothing.
[Collection("Engine")]
public class KnowledgeUnpackTests
{
	// A .upk: int32 count; per file int32 id, start (from the data area), size, path length, the UTF-8 path;
	// then the data area.
	static byte[] Pack(params string[] pathsAndTexts)
	{
		var table = new MemoryStream();
		var data = new MemoryStream();
		var w = new BinaryWriter(table);
		w.Write(pathsAndTexts.Length / 2);
		for (int i = 0; i < pathsAndTexts.Length; i += 2) {
			byte[] path = Encoding.UTF8.GetBytes(pathsAndTexts[i]), text = Encoding.UTF8.GetBytes(pathsAndTexts[i + 1]);
			w.Write(i / 2); w.Write((int)data.Length); w.Write(text.Length); w.Write(path.Length); w.Write(path);
			data.Write(text);
		}
		data.WriteTo(table);
		return table.ToArray();
	}

	// Damaged: cut inside the file table (at 60 bytes: in the second entry) or the data area, or a path
	// out of the folder.
	[Theory]
	[InlineData("whole")]
	[InlineData("table cut")]
	[InlineData("data cut")]
	[InlineData("path leaves the folder")]
	public void ExtraData(string package)
	{
		byte[] upk = Pack("english/01_a b/01_x/01_one", "One.", "chinese/01_交通/01_灯/01_红灯", "红灯停。",
			package == "path leaves the folder" ? "../escaped" : "english/02_b/01_y/01_two", "Two.");
		if (package == "table cut") Array.Resize(ref upk, 60);
		if (package == "data cut") Array.Resize(ref upk, upk.Length - 2);
		string name = "upk" + Guid.NewGuid().ToString("N");
		string folder = Path.Combine(Application.persistentDataPath, "vercache", name);
		try {
			Directory.CreateDirectory(Path.Combine(folder, "data"));
			File.WriteAllText(Path.Combine(folder, "data", "stale"), "old");
			File.WriteAllBytes(Path.Combine(folder, "data.upk"), upk);
			KnowledgeFile.ExtraData(name, "data");
			var written = new List<string>();
			foreach (string f in Directory.GetFiles(Path.Combine(folder, "data"), "*", SearchOption.AllDirectories))
				written.Add(Path.GetRelativePath(Path.Combine(folder, "data"), f).Replace('\\', '/') + "=" + File.ReadAllText(f));
			written.Sort(StringComparer.Ordinal);
			var expected = new List<string>();
			if (package == "whole") expected.AddRange(new[] { "chinese/01_交通/01_灯/01_红灯=红灯停。",
				"english/01_a b/01_x/01_one=One.", "english/02_b/01_y/01_two=Two." });
			Assert.Equal(expected, written);
			Assert.False(File.Exists(Path.Combine(folder, "escaped")));
		}
		finally { Directory.Delete(folder, true); }
	}
}
