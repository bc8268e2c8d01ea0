/// <summary>
/// Saves and loads a Rigidbody's isKinematic, freezeRotation and hideFlags, in that order.
/// Velocity, mass and any constraints other than frozen rotation are not written. A Rigidbody has
/// no enabled property, so none is stored.
/// </summary>
public class ES2UserType_UnityEngineRigidbody : ES2Type
{
	public ES2UserType_UnityEngineRigidbody () : base(typeof(UnityEngine.Rigidbody)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.Rigidbody data = (UnityEngine.Rigidbody)obj;
		writer.Write(data.isKinematic);
		writer.Write(data.freezeRotation);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		UnityEngine.Rigidbody data = GetOrCreate<UnityEngine.Rigidbody>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.Rigidbody data = (UnityEngine.Rigidbody)c;
		data.isKinematic = reader.Read<bool>();
		data.freezeRotation = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
