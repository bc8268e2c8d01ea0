/*
 * Fills ES2TypeManager.types with one serializer object per supported type, then sets
 * ES2.initialised. The entries cover Unity value types and assets, C# primitives, several Unity
 * components, and user types for game classes such as BuildTrigger and CharacterStats. Because of
 * ExecuteInEditMode, Awake runs Init both in play mode and in the editor. Start then removes the
 * host object, so the component exists only long enough to run the registration once.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ES2Init : MonoBehaviour
{
	public void Awake()
	{
		// Runs in Awake, which Unity calls before Start on this object, so registration finishes
		// before the object is destroyed.
		Init();
	}

	public void Start()
	{
		// Destroy cannot be used in edit mode, so the editor path calls DestroyImmediate;
		// Application.isEditor is also true in play mode inside the editor, so the immediate path
		// is taken there as well.
		if (Application.isEditor)
			DestroyImmediate(gameObject);
		else
			Destroy(gameObject);			
	}

	public static void Init()
	{
		// A new dictionary replaces any earlier one, so entries added before a repeated Init are
		// discarded. The assignments use the indexer, so a duplicate key would overwrite its entry
		// rather than throw.
		ES2TypeManager.types = new Dictionary<System.Type, ES2Type>();
		// Keys are exact System.Type values, each mapped to a new instance of its serializer.
		ES2TypeManager.types[typeof(UnityEngine.Vector2)] = new ES2_Vector2();
 																		ES2TypeManager.types[typeof(UnityEngine.Vector3)] = new ES2_Vector3();
 																		ES2TypeManager.types[typeof(UnityEngine.Vector4)] = new ES2_Vector4();
 																		ES2TypeManager.types[typeof(UnityEngine.Texture2D)] = new ES2_Texture2D();
 																		ES2TypeManager.types[typeof(UnityEngine.Quaternion)] = new ES2_Quaternion();
 																		ES2TypeManager.types[typeof(UnityEngine.Mesh)] = new ES2_Mesh();
 																		ES2TypeManager.types[typeof(UnityEngine.Color)] = new ES2_Color();
 																		ES2TypeManager.types[typeof(UnityEngine.Color32)] = new ES2_Color32();
 																		ES2TypeManager.types[typeof(UnityEngine.Material)] = new ES2_Material();
 																		ES2TypeManager.types[typeof(UnityEngine.Rect)] = new ES2_Rect();
 																		ES2TypeManager.types[typeof(UnityEngine.Bounds)] = new ES2_Bounds();
 																		ES2TypeManager.types[typeof(UnityEngine.Transform)] = new ES2_Transform();
 																		ES2TypeManager.types[typeof(UnityEngine.BoxCollider)] = new ES2_BoxCollider();
 																		ES2TypeManager.types[typeof(UnityEngine.CapsuleCollider)] = new ES2_CapsuleCollider();
 																		ES2TypeManager.types[typeof(UnityEngine.SphereCollider)] = new ES2_SphereCollider();
 																		ES2TypeManager.types[typeof(UnityEngine.MeshCollider)] = new ES2_MeshCollider();
 																		ES2TypeManager.types[typeof(bool)] = new ES2_bool();
 																		ES2TypeManager.types[typeof(byte)] = new ES2_byte();
 																		ES2TypeManager.types[typeof(char)] = new ES2_char();
 																		ES2TypeManager.types[typeof(decimal)] = new ES2_decimal();
 																		ES2TypeManager.types[typeof(double)] = new ES2_double();
 																		ES2TypeManager.types[typeof(float)] = new ES2_float();
 																		ES2TypeManager.types[typeof(int)] = new ES2_int();
 																		ES2TypeManager.types[typeof(long)] = new ES2_long();
 																		ES2TypeManager.types[typeof(short)] = new ES2_short();
 																		ES2TypeManager.types[typeof(string)] = new ES2_string();
 																		ES2TypeManager.types[typeof(uint)] = new ES2_uint();
 																		ES2TypeManager.types[typeof(ulong)] = new ES2_ulong();
 																		ES2TypeManager.types[typeof(ushort)] = new ES2_ushort();
 																		// System.Enum and object are registered as keys of
 																		// their own, alongside the concrete types.
 																		ES2TypeManager.types[typeof(System.Enum)] = new ES2_Enum();
 																		ES2TypeManager.types[typeof(UnityEngine.Matrix4x4)] = new ES2_Matrix4x4();
 																		ES2TypeManager.types[typeof(UnityEngine.BoneWeight)] = new ES2_BoneWeight();
 																		ES2TypeManager.types[typeof(sbyte)] = new ES2_sbyte();
 																		ES2TypeManager.types[typeof(UnityEngine.GradientAlphaKey)] = new ES2_GradientAlphaKey();
 																		ES2TypeManager.types[typeof(UnityEngine.GradientColorKey)] = new ES2_GradientColorKey();
 																		ES2TypeManager.types[typeof(UnityEngine.Gradient)] = new ES2_Gradient();
 																		ES2TypeManager.types[typeof(UnityEngine.Sprite)] = new ES2_Sprite();
 																		ES2TypeManager.types[typeof(ES2AutoSaveManager)] = new ES2_ES2AutoSaveManager();
 																		ES2TypeManager.types[typeof(System.DateTime)] = new ES2_DateTime();
 																		ES2TypeManager.types[typeof(UnityEngine.PolygonCollider2D)] = new ES2_PolygonCollider2D();
 																		ES2TypeManager.types[typeof(object)] = new ES2_object();
 																		ES2TypeManager.types[typeof(UnityEngine.Texture)] = new ES2_Texture();
 																		// User types for game classes; each one fixes which
 																		// fields of its class are written and read, as the
 																		// ES2UserType classes for BuildTrigger and
 																		// CharacterStats show.
 																		ES2TypeManager.types[typeof(BuildTrigger)] = new ES2UserType_BuildTrigger();
 																																	ES2TypeManager.types[typeof(CharacterStats)] = new ES2UserType_CharacterStats();
 																																	ES2TypeManager.types[typeof(CheckSupports)] = new ES2UserType_CheckSupports();
 																																	ES2TypeManager.types[typeof(FirePlace)] = new ES2UserType_FirePlace();
 																																	ES2TypeManager.types[typeof(Floor)] = new ES2UserType_Floor();
 																																	ES2TypeManager.types[typeof(PROJECT.Scripts.Interactions)] = new ES2UserType_Interactions();
 																																	ES2TypeManager.types[typeof(Inventory)] = new ES2UserType_Inventory();
 																																	ES2TypeManager.types[typeof(Pickable)] = new ES2UserType_Pickable();
 																																	ES2TypeManager.types[typeof(SaveLoadManager)] = new ES2UserType_SaveLoadManager();
 																																	// Unity component types are handled here through
 																																	// user types, unlike the built-in entries above.
 																																	ES2TypeManager.types[typeof(UnityEngine.AudioSource)] = new ES2UserType_UnityEngineAudioSource();
 																																	ES2TypeManager.types[typeof(UnityEngine.CharacterController)] = new ES2UserType_UnityEngineCharacterController();
 																																	ES2TypeManager.types[typeof(UnityEngine.MeshFilter)] = new ES2UserType_UnityEngineMeshFilter();
 																																	ES2TypeManager.types[typeof(UnityEngine.MeshRenderer)] = new ES2UserType_UnityEngineMeshRenderer();
 																																	ES2TypeManager.types[typeof(UnityEngine.Rigidbody)] = new ES2UserType_UnityEngineRigidbody();
 																																	ES2TypeManager.types[typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController)] = new ES2UserType_UnityStandardAssetsCharactersFirstPersonFirstPersonController();
 																																	ES2TypeManager.types[typeof(WaterMaker)] = new ES2UserType_WaterMaker();
 																																	ES2TypeManager.types[typeof(WaveObjectMover)] = new ES2UserType_WaveObjectMover();
 																																	// AudioClip is added after the user types; order
 																																	// does not matter for dictionary keys.
 																																	ES2TypeManager.types[typeof(UnityEngine.AudioClip)] = new ES2_AudioClip();
		// Set only after every entry above is added, so the flag marks a complete registry.
		ES2.initialised = true;
	}
}
