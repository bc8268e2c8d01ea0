// Stand-in for Easy Save 2's built-in serializers (Easy Save 2 asset) that the game's ES2Init.Init registers:
// numbers, bool, char, string, enums, DateTime, the Unity math types and Transform (local position, rotation
// and scale; a loaded Transform comes back on a new GameObject "Easy Save 2 Loaded Component").
// Types the game never saves (meshes, textures, colliders, ...) are registered but refuse to save.
using System;
using UnityEngine;
using ES2Internal;

public class ES2_bool : ES2Type { public ES2_bool() : base(typeof(bool)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((bool)o); } public override object Read(ES2Reader r) { return r.bin.ReadBoolean(); } }
public class ES2_byte : ES2Type { public ES2_byte() : base(typeof(byte)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((byte)o); } public override object Read(ES2Reader r) { return r.bin.ReadByte(); } }
public class ES2_sbyte : ES2Type { public ES2_sbyte() : base(typeof(sbyte)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((sbyte)o); } public override object Read(ES2Reader r) { return r.bin.ReadSByte(); } }
public class ES2_char : ES2Type { public ES2_char() : base(typeof(char)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((char)o); } public override object Read(ES2Reader r) { return r.bin.ReadChar(); } }
public class ES2_short : ES2Type { public ES2_short() : base(typeof(short)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((short)o); } public override object Read(ES2Reader r) { return r.bin.ReadInt16(); } }
public class ES2_ushort : ES2Type { public ES2_ushort() : base(typeof(ushort)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((ushort)o); } public override object Read(ES2Reader r) { return r.bin.ReadUInt16(); } }
public class ES2_int : ES2Type { public ES2_int() : base(typeof(int)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((int)o); } public override object Read(ES2Reader r) { return r.bin.ReadInt32(); } }
public class ES2_uint : ES2Type { public ES2_uint() : base(typeof(uint)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((uint)o); } public override object Read(ES2Reader r) { return r.bin.ReadUInt32(); } }
public class ES2_long : ES2Type { public ES2_long() : base(typeof(long)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((long)o); } public override object Read(ES2Reader r) { return r.bin.ReadInt64(); } }
public class ES2_ulong : ES2Type { public ES2_ulong() : base(typeof(ulong)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((ulong)o); } public override object Read(ES2Reader r) { return r.bin.ReadUInt64(); } }
public class ES2_float : ES2Type { public ES2_float() : base(typeof(float)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((float)o); } public override object Read(ES2Reader r) { return r.bin.ReadSingle(); } }
public class ES2_double : ES2Type { public ES2_double() : base(typeof(double)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((double)o); } public override object Read(ES2Reader r) { return r.bin.ReadDouble(); } }
public class ES2_decimal : ES2Type { public ES2_decimal() : base(typeof(decimal)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((decimal)o); } public override object Read(ES2Reader r) { return r.bin.ReadDecimal(); } }
public class ES2_string : ES2Type { public ES2_string() : base(typeof(string)) {} public override void Write(object o, ES2Writer w) { w.bin.Write((string)o ?? ""); } public override object Read(ES2Reader r) { return r.bin.ReadString(); } }
// Any enum: its value as a long; ES2Reader.Read<T> turns it back into T.
public class ES2_Enum : ES2Type { public ES2_Enum() : base(typeof(Enum)) {} public override void Write(object o, ES2Writer w) { w.bin.Write(Convert.ToInt64(o)); } public override object Read(ES2Reader r) { return r.bin.ReadInt64(); } }
public class ES2_DateTime : ES2Type { public ES2_DateTime() : base(typeof(DateTime)) {} public override void Write(object o, ES2Writer w) { w.bin.Write(((DateTime)o).ToBinary()); } public override object Read(ES2Reader r) { return DateTime.FromBinary(r.bin.ReadInt64()); } }

public class ES2_Vector2 : ES2Type
{
	public ES2_Vector2() : base(typeof(Vector2)) {}
	public override void Write(object o, ES2Writer w) { Vector2 v = (Vector2)o; w.bin.Write(v.x); w.bin.Write(v.y); }
	public override object Read(ES2Reader r) { return new Vector2(r.bin.ReadSingle(), r.bin.ReadSingle()); }
}

public class ES2_Vector3 : ES2Type
{
	public ES2_Vector3() : base(typeof(Vector3)) {}
	public override void Write(object o, ES2Writer w) { Vector3 v = (Vector3)o; w.bin.Write(v.x); w.bin.Write(v.y); w.bin.Write(v.z); }
	public override object Read(ES2Reader r) { return new Vector3(r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle()); }
}

public class ES2_Vector4 : ES2Type
{
	public ES2_Vector4() : base(typeof(Vector4)) {}
	public override void Write(object o, ES2Writer w) { Vector4 v = (Vector4)o; w.bin.Write(v.x); w.bin.Write(v.y); w.bin.Write(v.z); w.bin.Write(v.w); }
	public override object Read(ES2Reader r) { return new Vector4(r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle()); }
}

public class ES2_Quaternion : ES2Type
{
	public ES2_Quaternion() : base(typeof(Quaternion)) {}
	public override void Write(object o, ES2Writer w) { Quaternion q = (Quaternion)o; w.bin.Write(q.x); w.bin.Write(q.y); w.bin.Write(q.z); w.bin.Write(q.w); }
	public override object Read(ES2Reader r) { return new Quaternion(r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle()); }
}

public class ES2_Color : ES2Type
{
	public ES2_Color() : base(typeof(Color)) {}
	public override void Write(object o, ES2Writer w) { Color c = (Color)o; w.bin.Write(c.r); w.bin.Write(c.g); w.bin.Write(c.b); w.bin.Write(c.a); }
	public override object Read(ES2Reader r) { return new Color(r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle()); }
}

public class ES2_Color32 : ES2Type
{
	public ES2_Color32() : base(typeof(Color32)) {}
	public override void Write(object o, ES2Writer w) { Color32 c = (Color32)o; w.bin.Write(c.r); w.bin.Write(c.g); w.bin.Write(c.b); w.bin.Write(c.a); }
	public override object Read(ES2Reader r) { return new Color32(r.bin.ReadByte(), r.bin.ReadByte(), r.bin.ReadByte(), r.bin.ReadByte()); }
}

public class ES2_Rect : ES2Type
{
	public ES2_Rect() : base(typeof(Rect)) {}
	public override void Write(object o, ES2Writer w) { Rect v = (Rect)o; w.bin.Write(v.x); w.bin.Write(v.y); w.bin.Write(v.width); w.bin.Write(v.height); }
	public override object Read(ES2Reader r) { return new Rect(r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle(), r.bin.ReadSingle()); }
}

public class ES2_Bounds : ES2Type
{
	public ES2_Bounds() : base(typeof(Bounds)) {}
	public override void Write(object o, ES2Writer w) { Bounds b = (Bounds)o; w.Write(b.center); w.Write(b.size); }
	public override object Read(ES2Reader r) { return new Bounds(r.Read<Vector3>(), r.Read<Vector3>()); }
}

public class ES2_Matrix4x4 : ES2Type
{
	public ES2_Matrix4x4() : base(typeof(Matrix4x4)) {}
	public override void Write(object o, ES2Writer w) { Matrix4x4 m = (Matrix4x4)o; for (int i = 0; i < 4; i++) w.Write(m.GetRow(i)); }
	public override object Read(ES2Reader r) { Matrix4x4 m = new Matrix4x4(); for (int i = 0; i < 4; i++) m.SetRow(i, r.Read<Vector4>()); return m; }
}

public class ES2_Transform : ES2Type
{
	public ES2_Transform() : base(typeof(Transform)) {}

	public override void Write(object o, ES2Writer w)
	{
		Transform t = (Transform)o;
		w.Write(t.localPosition);
		w.Write(t.localRotation);
		w.Write(t.localScale);
	}

	public override object Read(ES2Reader r)
	{
		Transform t = GetOrCreate<Transform>();
		Read(r, t);
		return t;
	}

	public override void Read(ES2Reader r, object c)
	{
		Transform t = (Transform)c;
		t.localPosition = r.Read<Vector3>();
		t.localRotation = r.Read<Quaternion>();
		t.localScale = r.Read<Vector3>();
	}
}

// Registered by ES2Init but never saved by the game.
public class ES2_object : ES2UnsupportedType { public ES2_object() : base(typeof(object)) {} }
public class ES2_Texture : ES2UnsupportedType { public ES2_Texture() : base(typeof(Texture)) {} }
public class ES2_Texture2D : ES2UnsupportedType { public ES2_Texture2D() : base(typeof(Texture2D)) {} }
public class ES2_Mesh : ES2UnsupportedType { public ES2_Mesh() : base(typeof(Mesh)) {} }
public class ES2_Material : ES2UnsupportedType { public ES2_Material() : base(typeof(Material)) {} }
public class ES2_Sprite : ES2UnsupportedType { public ES2_Sprite() : base(typeof(Sprite)) {} }
public class ES2_AudioClip : ES2UnsupportedType { public ES2_AudioClip() : base(typeof(AudioClip)) {} }
public class ES2_BoxCollider : ES2UnsupportedType { public ES2_BoxCollider() : base(typeof(BoxCollider)) {} }
public class ES2_CapsuleCollider : ES2UnsupportedType { public ES2_CapsuleCollider() : base(typeof(CapsuleCollider)) {} }
public class ES2_SphereCollider : ES2UnsupportedType { public ES2_SphereCollider() : base(typeof(SphereCollider)) {} }
public class ES2_MeshCollider : ES2UnsupportedType { public ES2_MeshCollider() : base(typeof(MeshCollider)) {} }
public class ES2_PolygonCollider2D : ES2UnsupportedType { public ES2_PolygonCollider2D() : base(typeof(PolygonCollider2D)) {} }
public class ES2_BoneWeight : ES2UnsupportedType { public ES2_BoneWeight() : base(typeof(BoneWeight)) {} }
public class ES2_GradientAlphaKey : ES2UnsupportedType { public ES2_GradientAlphaKey() : base(typeof(GradientAlphaKey)) {} }
public class ES2_GradientColorKey : ES2UnsupportedType { public ES2_GradientColorKey() : base(typeof(GradientColorKey)) {} }
public class ES2_Gradient : ES2UnsupportedType { public ES2_Gradient() : base(typeof(Gradient)) {} }
public class ES2_ES2AutoSaveManager : ES2UnsupportedType { public ES2_ES2AutoSaveManager() : base(typeof(ES2AutoSaveManager)) {} }

namespace ES2Internal
{
	/// <summary>
	/// Write and Read here always throw NotSupportedException, unlike Easy Save 2, which saves and
	/// loads textures, meshes, materials, sprites, audio clips and colliders.
	/// </summary>
	public abstract class ES2UnsupportedType : ES2Type
	{
		protected ES2UnsupportedType(Type type) : base(type) {}
		public override void Write(object o, ES2Writer w) { throw new NotSupportedException("ES2 stand-in: cannot save " + type.Name); }
		public override object Read(ES2Reader r) { throw new NotSupportedException("ES2 stand-in: cannot load " + type.Name); }
	}
}
