/// <summary>
/// Saves and loads only a MeshFilter's hideFlags; the mesh itself is not written. MeshFilter has no
/// enabled property, so unlike the MeshRenderer record this one holds a single value.
/// </summary>
public class ES2UserType_UnityEngineMeshFilter : ES2Type
{
	public ES2UserType_UnityEngineMeshFilter () : base(typeof(UnityEngine.MeshFilter)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.MeshFilter data = (UnityEngine.MeshFilter)obj;
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		UnityEngine.MeshFilter data = GetOrCreate<UnityEngine.MeshFilter>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.MeshFilter data = (UnityEngine.MeshFilter)c;
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
