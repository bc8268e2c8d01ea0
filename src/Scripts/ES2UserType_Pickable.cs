/*
 * Saves and loads a `Pickable` as a fixed sequence of values. That is ten gameplay fields and then
 * the four standard component fields, read back positionally by the two-argument `Read`. The
 * arrays `propID`, `quantity` and friends are not part of the stream, and neither are the
 * transform references or depth state. A loaded prop therefore keeps whatever those hold on the
 * instance that `GetOrCreate` supplies.
 */
using UnityEngine;
using System;
using ES2Internal;

public class ES2UserType_Pickable : ES2Type
{
    public ES2UserType_Pickable() : base(typeof(Pickable))
    {

    }

    public override void Write(object obj, ES2Writer writer)
    {
        Pickable data = (Pickable)obj;
		// The order here is the on-disk layout. Five Booleans, a Single, further Booleans, a
		// Quaternion, a Vector3, a Single and a Boolean must be read in exactly this sequence.
		writer.Write(data.isSlot);
		writer.Write(data.multiplier);
		writer.Write(data.randomizeRotation);
		writer.Write(data.randomizeHeight);
		writer.Write(data.hooked);
		writer.Write(data.onRaft);
		writer.Write(data.eulerX);
		writer.Write(data.movement);
		writer.Write(data.speed);
		writer.Write(data.taking);
				
		// StandardVariables 
		writer.Write(data.useGUILayout);
		writer.Write(data.runInEditMode);
		writer.Write(data.enabled);
		writer.Write(data.hideFlags);

    }


    public override object Read(ES2Reader reader)
    {
        Pickable data = ES2Type.GetOrCreate<Pickable>();
        Read(reader, data);
        return data;
    }


    public override void Read(ES2Reader reader, object c)
    {
        Pickable data = (Pickable)c;
        // Each `Read<T>` type must match its `Write` counterpart. `eulerX` is a `Quaternion` and
        // `movement` is a `Vector3`, so reading them as another type would shift every following
        // value.
        data.isSlot = reader.Read<System.Boolean>();
		data.multiplier = reader.Read<System.Single>();
		data.randomizeRotation = reader.Read<System.Boolean>();
		data.randomizeHeight = reader.Read<System.Boolean>();
		data.hooked = reader.Read<System.Boolean>();
		data.onRaft = reader.Read<System.Boolean>();
		data.eulerX = reader.Read<UnityEngine.Quaternion>();
		data.movement = reader.Read<UnityEngine.Vector3>();
		data.speed = reader.Read<System.Single>();
		data.taking = reader.Read<System.Boolean>();
		
		// StandardVariables 
		data.useGUILayout = reader.Read<System.Boolean>();
		data.runInEditMode = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<UnityEngine.HideFlags>();

    }
}
