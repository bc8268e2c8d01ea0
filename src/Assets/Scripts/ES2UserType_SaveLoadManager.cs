/// <summary>
/// Saves and loads the SaveLoadManager's godMode and creativeToggle flags, its floorLastId counter
/// and its behaviour flags. The values carry no names, so Read(reader, c) must read the same types
/// in Write's order, or every later value is misread. Read(reader) fills the instance that
/// GetOrCreate returns and hands it back.
/// </summary>
public class ES2UserType_SaveLoadManager : ES2Type
{
	public ES2UserType_SaveLoadManager () : base(typeof(SaveLoadManager)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		SaveLoadManager data = (SaveLoadManager)obj;
		writer.Write(data.godMode);
		writer.Write(data.creativeToggle);
		writer.Write(data.floorLastId);
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		SaveLoadManager data = GetOrCreate<SaveLoadManager>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		SaveLoadManager data = (SaveLoadManager)c;
		data.godMode = reader.Read<bool>();
		data.creativeToggle = reader.Read<bool>();
		data.floorLastId = reader.Read<int>();
		data.useGUILayout = reader.Read<bool>();
		data.runInEditMode = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
