/// <summary>
/// Saves and loads a Floor's id, health and attacked flag, then its behaviour flags, as unnamed
/// values read back in the same order and types. Because attacked is kept, a floor under attack
/// goes on losing health in Update after loading.
/// </summary>
public class ES2UserType_Floor : ES2Type
{
	public ES2UserType_Floor () : base(typeof(Floor)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		Floor data = (Floor)obj;
		writer.Write(data.id);
		writer.Write(data.health);
		writer.Write(data.attacked);
		writer.Write(data.useGUILayout);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		Floor data = GetOrCreate<Floor>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		Floor data = (Floor)c;
		data.id = reader.Read<int>();
		data.health = reader.Read<float>();
		data.attacked = reader.Read<bool>();
		data.useGUILayout = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
