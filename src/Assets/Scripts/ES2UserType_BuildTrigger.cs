/// <summary>
/// Saves and restores a BuildTrigger. Write stores lastIndex, then the useGUILayout, runInEditMode,
/// enabled and hideFlags values, and Read takes them back in the same order, so both lists must
/// change together. The phantoms, triggers and isActive fields are not stored.
/// </summary>
public class ES2UserType_BuildTrigger : ES2Type
{
	public ES2UserType_BuildTrigger () : base(typeof(BuildTrigger)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		BuildTrigger data = (BuildTrigger)obj;
		writer.Write(data.lastIndex);
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		BuildTrigger data = GetOrCreate<BuildTrigger>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		BuildTrigger data = (BuildTrigger)c;
		data.lastIndex = reader.Read<int>();
		data.useGUILayout = reader.Read<bool>();
		data.runInEditMode = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
