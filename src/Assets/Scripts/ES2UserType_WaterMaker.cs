/// <summary>
/// Saves and loads a WaterMaker's contents, cupCond, ready flag, boiling timer and behaviour flags,
/// read back in Write's exact order and types. The boiling flag is not stored. Boil keeps a timer
/// that is above zero, so a boil started again through SetStuff after loading runs only the
/// remaining seconds, and SetStuff shows a saved ready cup.
/// </summary>
public class ES2UserType_WaterMaker : ES2Type
{
	public ES2UserType_WaterMaker () : base(typeof(WaterMaker)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		WaterMaker data = (WaterMaker)obj;
		writer.Write(data.gotWood);
		writer.Write(data.gotWater);
		writer.Write(data.gotCup);
		writer.Write(data.cupCond);
		writer.Write(data.ready);
		writer.Write(data.timer);
		writer.Write(data.useGUILayout);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		WaterMaker data = GetOrCreate<WaterMaker>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		WaterMaker data = (WaterMaker)c;
		data.gotWood = reader.Read<bool>();
		data.gotWater = reader.Read<bool>();
		data.gotCup = reader.Read<bool>();
		data.cupCond = reader.Read<int>();
		data.ready = reader.Read<bool>();
		data.timer = reader.Read<float>();
		data.useGUILayout = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
