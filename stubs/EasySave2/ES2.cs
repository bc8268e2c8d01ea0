// Stand-in for Easy Save 2's ES2 class (Easy Save 2 asset): Save/Load/LoadList/Exists/Delete by identifier.
// Each identifier holds the bytes its ES2Writer produced; all of them live in one file, es2save.dat,
// under Application.persistentDataPath (read on first use, rewritten on every Save and Delete).
using System;
using System.Collections.Generic;
using ES2Internal;

public static class ES2
{
	public static bool initialised;

	public static void Save<T>(T param, string identifier)
	{
		ES2Writer writer = new ES2Writer();
		writer.Write(param);
		ES2File.Put(identifier, writer.ToArray());
	}

	public static void Save<T>(List<T> param, string identifier)
	{
		ES2Writer writer = new ES2Writer();
		writer.Write(param.Count);
		foreach (T item in param)
			writer.Write(item);
		ES2File.Put(identifier, writer.ToArray());
	}

	public static T Load<T>(string identifier)
	{
		return new ES2Reader(Get(identifier)).Read<T>();
	}

	public static List<T> LoadList<T>(string identifier)
	{
		ES2Reader reader = new ES2Reader(Get(identifier));
		int count = reader.Read<int>();
		List<T> list = new List<T>(count);
		for (int i = 0; i < count; i++)
			list.Add(reader.Read<T>());
		return list;
	}

	public static bool Exists(string identifier)
	{
		return ES2File.Get(identifier) != null;
	}

	public static void Delete(string identifier)
	{
		ES2File.Remove(identifier);
	}

	static byte[] Get(string identifier)
	{
		byte[] data = ES2File.Get(identifier);
		if (data == null)
			throw new InvalidOperationException("ES2: nothing saved as \"" + identifier + "\"");
		return data;
	}
}
