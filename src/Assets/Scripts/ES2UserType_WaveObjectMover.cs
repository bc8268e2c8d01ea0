/// <summary>
/// Saves and loads only WaveObjectMover's behaviour flags. Its start position and rotation are
/// private and are not written. Start takes them again from the transform, so the object bobs
/// around wherever it sits when Start runs.
/// </summary>
public class ES2UserType_WaveObjectMover : ES2Type
{
	public ES2UserType_WaveObjectMover () : base(typeof(WaveObjectMover)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		WaveObjectMover data = (WaveObjectMover)obj;
		writer.Write(data.useGUILayout);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		WaveObjectMover data = GetOrCreate<WaveObjectMover>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		WaveObjectMover data = (WaveObjectMover)c;
		data.useGUILayout = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
