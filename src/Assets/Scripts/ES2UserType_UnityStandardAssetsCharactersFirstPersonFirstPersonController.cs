/// <summary>
/// Saves and loads the first person controller's onRaft, lookToCork and lookToHook flags, then
/// useGUILayout, enabled and hideFlags. Write stores them as unnamed values, so Read(reader, c)
/// must read the same types in the same order. Adding a field to only one side shifts every later
/// value. The player's position lives on the Transform and is not part of this record.
/// </summary>
public class ES2UserType_UnityStandardAssetsCharactersFirstPersonFirstPersonController : ES2Type
{
	public ES2UserType_UnityStandardAssetsCharactersFirstPersonFirstPersonController () : base(typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		UnityStandardAssets.Characters.FirstPerson.FirstPersonController data = (UnityStandardAssets.Characters.FirstPerson.FirstPersonController)obj;
		writer.Write(data.onRaft);
		writer.Write(data.lookToCork);
		writer.Write(data.lookToHook);
		writer.Write(data.useGUILayout);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		UnityStandardAssets.Characters.FirstPerson.FirstPersonController data = GetOrCreate<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		UnityStandardAssets.Characters.FirstPerson.FirstPersonController data = (UnityStandardAssets.Characters.FirstPerson.FirstPersonController)c;
		data.onRaft = reader.Read<bool>();
		data.lookToCork = reader.Read<bool>();
		data.lookToHook = reader.Read<bool>();
		data.useGUILayout = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
