/*
 * Saves and loads only the four standard component fields of an `Inventory`. The component's
 * arrays are not stored, so they must come from elsewhere. `Write` and the two-argument `Read`
 * must stay in the same order. The no-argument `Read` creates or gets an instance and delegates to
 * it.
 */
using UnityEngine;
using System;
using ES2Internal;

public class ES2UserType_Inventory : ES2Type
{
    public ES2UserType_Inventory() : base(typeof(Inventory))
    {

    }

    public override void Write(object obj, ES2Writer writer)
    {
        Inventory data = (Inventory)obj;
        		
		// StandardVariables 
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);

    }


    public override object Read(ES2Reader reader)
    {
        Inventory data = ES2Type.GetOrCreate<Inventory>();
        Read(reader, data);
        return data;
    }


    public override void Read(ES2Reader reader, object c)
    {
        // The read order mirrors `Write` exactly. `hideFlags` is read as the `HideFlags` enum it
        // was written as.
        Inventory data = (Inventory)c;
        		
		// StandardVariables 
		data.useGUILayout = reader.Read<System.Boolean>();
		data.runInEditMode = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();

    }
}
