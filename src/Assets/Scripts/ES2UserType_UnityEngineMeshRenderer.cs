/// <summary>
/// Saves and loads a MeshRenderer's enabled and hideFlags, in the same order both ways, so a
/// renderer switched off at save time stays hidden after loading. Materials and other render
/// settings are not written.
/// </summary>
public class ES2UserType_UnityEngineMeshRenderer : ES2Type
{
	public ES2UserType_UnityEngineMeshRenderer () : base(typeof(UnityEngine.MeshRenderer)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.MeshRenderer data = (UnityEngine.MeshRenderer)obj;
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		UnityEngine.MeshRenderer data = GetOrCreate<UnityEngine.MeshRenderer>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.MeshRenderer data = (UnityEngine.MeshRenderer)c;
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
