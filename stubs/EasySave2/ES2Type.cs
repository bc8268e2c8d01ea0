// Stand-in for Easy Save 2's type system (Easy Save 2 asset): ES2Type (one serializer per saved type),
// ES2TypeManager.types (filled by the game's ES2Init.Init), ES2Writer/ES2Reader (binary, dispatching
// through ES2TypeManager.types; enums go through the System.Enum entry) and the ES2AutoSaveManager type.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class ES2Type
{
	public readonly Type type;

	public ES2Type(Type type)
	{
		this.type = type;
	}

	public abstract void Write(object obj, ES2Writer writer);

	public abstract object Read(ES2Reader reader);

	public virtual void Read(ES2Reader reader, object c)
	{
		throw new NotSupportedException("ES2: " + type.Name + " cannot be loaded into an existing object");
	}

	// Loaded components come back on a new GameObject, as Easy Save 2 does.
	public static T GetOrCreate<T>() where T : Component
	{
		GameObject go = new GameObject("Easy Save 2 Loaded Component");
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}
}

public static class ES2TypeManager
{
	public static Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();

	public static ES2Type Get(Type t)
	{
		if (types.TryGetValue(t.IsEnum ? typeof(Enum) : t, out ES2Type es2Type))
			return es2Type;
		throw new NotSupportedException("ES2: no ES2Type for " + t.FullName + " (ES2Init.Init registers them)");
	}
}

public class ES2Writer
{
	internal readonly BinaryWriter bin = new BinaryWriter(new MemoryStream());

	public void Write<T>(T param)
	{
		ES2TypeManager.Get(typeof(T)).Write(param, this);
	}

	internal byte[] ToArray()
	{
		bin.Flush();
		return ((MemoryStream)bin.BaseStream).ToArray();
	}
}

public class ES2Reader
{
	internal readonly BinaryReader bin;

	internal ES2Reader(byte[] data)
	{
		bin = new BinaryReader(new MemoryStream(data));
	}

	public T Read<T>()
	{
		object value = ES2TypeManager.Get(typeof(T)).Read(this);
		if (typeof(T).IsEnum)
			value = Enum.ToObject(typeof(T), value);
		return (T)value;
	}
}

public class ES2AutoSaveManager : MonoBehaviour
{
}
