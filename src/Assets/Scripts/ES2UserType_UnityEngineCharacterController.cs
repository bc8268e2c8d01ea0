/// <summary>
/// Saves and loads only a CharacterController's enabled and hideFlags, in the same order both ways.
/// Its size, slope and step settings are not written, so loading into an existing controller leaves
/// them as they are.
/// </summary>
public class ES2UserType_UnityEngineCharacterController : ES2Type
{
	public ES2UserType_UnityEngineCharacterController () : base(typeof(UnityEngine.CharacterController)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.CharacterController data = (UnityEngine.CharacterController)obj;
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		UnityEngine.CharacterController data = GetOrCreate<UnityEngine.CharacterController>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.CharacterController data = (UnityEngine.CharacterController)c;
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
