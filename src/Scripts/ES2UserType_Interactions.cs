/*
 * Saves and loads an `Interactions` component through the `ES2Writer` and `ES2Reader` types.
 * `Write` emits the five gameplay fields and then the four standard component fields. The two
 * `Read` overloads pull them back in exactly the same order. The no-argument `Read` gets an
 * instance and then fills it through the two-argument overload.
 */
using UnityEngine;
using System;
using ES2Internal;
using PROJECT.Scripts;

public class ES2UserType_Interactions : ES2Type
{
    public ES2UserType_Interactions() : base(typeof(Interactions))
    {

    }

    public override void Write(object obj, ES2Writer writer)
    {
        // There are no tags or lengths, so each value is read back purely by its position. Adding,
        // removing or reordering a write without the matching read change misaligns every later
        // field.
        Interactions data = (Interactions)obj;
        writer.Write(data.pick);
		writer.Write(data.buildMode);
		writer.Write(data.canBuild);
		writer.Write(data.destroyMode);
		writer.Write(data.buildIndex);
				
		// StandardVariables 
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);

    }


    public override object Read(ES2Reader reader)
    {
        Interactions data = ES2Type.GetOrCreate<Interactions>();
        Read(reader, data);
        return data;
    }


    public override void Read(ES2Reader reader, object c)
    {
        Interactions data = (Interactions)c;
        // Each read type must match the written type: four Booleans and then an Int32. A different
        // type would consume the wrong number of bytes.
        data.pick = reader.Read<System.Boolean>();
		data.buildMode = reader.Read<System.Boolean>();
		data.canBuild = reader.Read<System.Boolean>();
		data.destroyMode = reader.Read<System.Boolean>();
		data.buildIndex = reader.Read<System.Int32>();
		
		// StandardVariables 
		data.useGUILayout = reader.Read<System.Boolean>();
		data.runInEditMode = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();

    }
}
