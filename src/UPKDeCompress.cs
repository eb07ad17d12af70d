// .upk layout (little-endian): int32 file count; then per file: int32 id, int32 start position
// (offset from the start of the data area, which follows the table), int32 size, int32 path length,
// path bytes (UTF-8, relative, '/'-separated); then the data area with each file's bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Unpacks a .upk package. The whole package is checked before anything is written, so a damaged
/// or truncated package throws InvalidDataException and leaves the folder untouched.
/// </summary>
public class UPKDeCompress
{
	public static void ExtraUPK(string package, string folder)
	{
		byte[] bytes = File.ReadAllBytes(package);
		List<OneFileInfor> files = new List<OneFileInfor>();
		using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
		{
			try
			{
				int count = reader.ReadInt32();
				if (count < 0 || count > bytes.Length / 16)
				{
					throw new InvalidDataException("bad file count " + count);
				}
				for (int i = 0; i < count; i++)
				{
					OneFileInfor info = new OneFileInfor();
					info.m_id = reader.ReadInt32();
					info.m_StartPos = reader.ReadInt32();
					info.m_Size = reader.ReadInt32();
					info.m_PathLength = reader.ReadInt32();
					if (info.m_StartPos < 0 || info.m_Size < 0 || info.m_PathLength <= 0 || info.m_PathLength > bytes.Length - reader.BaseStream.Position)
					{
						throw new InvalidDataException("bad entry " + i);
					}
					info.m_Path = Encoding.UTF8.GetString(reader.ReadBytes(info.m_PathLength));
					files.Add(info);
				}
			}
			catch (EndOfStreamException e)
			{
				throw new InvalidDataException("truncated package " + package, e);
			}
			long dataStart = reader.BaseStream.Position;
			foreach (OneFileInfor info in files)
			{
				if (dataStart + info.m_StartPos + info.m_Size > bytes.Length)
				{
					throw new InvalidDataException("truncated data of " + info.m_Path);
				}
				if (info.m_Path.Contains("\\") || info.m_Path.EndsWith("/") || Path.IsPathRooted(info.m_Path) || Array.IndexOf(info.m_Path.Split('/'), "..") >= 0)
				{
					throw new InvalidDataException("bad path " + info.m_Path);
				}
				info.m_data = new byte[info.m_Size];
				Array.Copy(bytes, dataStart + info.m_StartPos, info.m_data, 0, info.m_Size);
			}
		}
		foreach (OneFileInfor info in files)
		{
			string path = Path.Combine(folder, info.m_Path);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, info.m_data);
		}
	}
}
