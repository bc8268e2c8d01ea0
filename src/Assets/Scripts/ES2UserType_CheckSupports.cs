/// <summary>
/// Saves and loads a CheckSupports component. Write stores six values with no names, so
/// Read(reader, c) must take them back in the same order and types. A field added to one method but
/// not the other shifts every later value. Read(reader) fills the instance that GetOrCreate
/// returns.
/// </summary>
public class ES2UserType_CheckSupports : ES2Type
{
	public ES2UserType_CheckSupports () : base(typeof(CheckSupports)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		CheckSupports data = (CheckSupports)obj;
		writer.Write(data.checkNow);
		writer.Write(data.numOfChecks);
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		CheckSupports data = GetOrCreate<CheckSupports>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		CheckSupports data = (CheckSupports)c;
		data.checkNow = reader.Read<bool>();
		data.numOfChecks = reader.Read<int>();
		data.useGUILayout = reader.Read<bool>();
		data.runInEditMode = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
