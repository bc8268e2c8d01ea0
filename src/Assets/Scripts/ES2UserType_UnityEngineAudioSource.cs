/// <summary>
/// Saves and loads only an AudioSource's enabled and hideFlags, in the same order both ways. The
/// clip, volume and other settings are not written, so loading into an existing source leaves them
/// as they are.
/// </summary>
public class ES2UserType_UnityEngineAudioSource : ES2Type
{
	public ES2UserType_UnityEngineAudioSource () : base(typeof(UnityEngine.AudioSource)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		UnityEngine.AudioSource data = (UnityEngine.AudioSource)obj;
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		UnityEngine.AudioSource data = GetOrCreate<UnityEngine.AudioSource>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		UnityEngine.AudioSource data = (UnityEngine.AudioSource)c;
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
