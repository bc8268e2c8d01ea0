/// <summary>
/// Saves and restores a CharacterStats component: hungerSpeed, thirstSpeed, deathSpeed, expToLvl,
/// expMult and barIsFull, followed by the component flags. Read takes them back in the same order,
/// so Write and Read must change together. Current health, food, water, exp and level are not
/// stored by this type; the one-argument Read gets an instance through GetOrCreate and fills it.
/// </summary>
public class ES2UserType_CharacterStats : ES2Type
{
	public ES2UserType_CharacterStats () : base(typeof(CharacterStats)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		CharacterStats data = (CharacterStats)obj;
		writer.Write(data.hungerSpeed);
		writer.Write(data.thirstSpeed);
		writer.Write(data.deathSpeed);
		writer.Write(data.expToLvl);
		writer.Write(data.expMult);
		writer.Write(data.barIsFull);
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		CharacterStats data = GetOrCreate<CharacterStats>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		CharacterStats data = (CharacterStats)c;
		data.hungerSpeed = reader.Read<float>();
		data.thirstSpeed = reader.Read<float>();
		data.deathSpeed = reader.Read<float>();
		data.expToLvl = reader.Read<float>();
		data.expMult = reader.Read<float>();
		data.barIsFull = reader.Read<bool>();
		data.useGUILayout = reader.Read<bool>();
		data.runInEditMode = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
