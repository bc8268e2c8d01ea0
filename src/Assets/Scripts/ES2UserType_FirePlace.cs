/// <summary>
/// Saves and loads a FirePlace's ingredients, foodType, cooking timer and behaviour flags as
/// unnamed values, which Read(reader, c) takes back in Write's exact order and types. The cooking
/// flag is not stored. Cook keeps a timer that is above zero, so a cook started again after loading
/// runs only the remaining seconds.
/// </summary>
public class ES2UserType_FirePlace : ES2Type
{
	public ES2UserType_FirePlace () : base(typeof(FirePlace)) {}
	
	public override void Write(object obj, ES2Writer writer)
	{
		FirePlace data = (FirePlace)obj;
		writer.Write(data.gotWood);
		writer.Write(data.gotFood);
		writer.Write(data.gotFat);
		writer.Write(data.foodType);
		writer.Write(data.timer);
		writer.Write(data.useGUILayout);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
	{
		FirePlace data = GetOrCreate<FirePlace>();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		FirePlace data = (FirePlace)c;
		data.gotWood = reader.Read<bool>();
		data.gotFood = reader.Read<bool>();
		data.gotFat = reader.Read<bool>();
		data.foodType = reader.Read<int>();
		data.timer = reader.Read<float>();
		data.useGUILayout = reader.Read<bool>();
		data.enabled = reader.Read<bool>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
