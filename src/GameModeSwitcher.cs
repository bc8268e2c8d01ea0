using System.Runtime.CompilerServices;
using UnityEngine;

public class GameModeSwitcher : MonoBehaviour{

	/// <summary>
	/// Public, so Unity serializes it; an Inspector value overrides this default.
	/// </summary>
	public bool switchMode = false;

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
