// Stand-in for Easy Save 2's internal file store (ES2Internal namespace): identifier -> bytes, kept in
// Application.persistentDataPath/es2save.dat. Reloaded when persistentDataPath changes (a host or test
// pointing the game at another data folder).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ES2Internal
{
	public static class ES2File
	{
		public const string FileName = "es2save.dat";

		static Dictionary<string, byte[]> entries;
		static string loadedPath;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		static Dictionary<string, byte[]> Entries
		{
			get
			{
				string path = FilePath;
				if (entries == null || path != loadedPath)
				{
					entries = new Dictionary<string, byte[]>();
					loadedPath = path;
					if (File.Exists(path))
						using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
						{
							int count = r.ReadInt32();
							for (int i = 0; i < count; i++)
							{
								string key = r.ReadString();
								entries[key] = r.ReadBytes(r.ReadInt32());
							}
						}
				}
				return entries;
			}
		}

		public static byte[] Get(string identifier)
		{
			return Entries.TryGetValue(identifier, out byte[] data) ? data : null;
		}

		public static void Put(string identifier, byte[] data)
		{
			Entries[identifier] = data;
			WriteFile();
		}

		public static void Remove(string identifier)
		{
			if (Entries.Remove(identifier))
				WriteFile();
		}

		static void WriteFile()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
			using (BinaryWriter w = new BinaryWriter(File.Create(loadedPath)))
			{
				w.Write(entries.Count);
				foreach (KeyValuePair<string, byte[]> e in entries)
				{
					w.Write(e.Key);
					w.Write(e.Value.Length);
					w.Write(e.Value);
				}
			}
		}
	}
}
