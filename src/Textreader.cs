using UnityEngine;

/// <summary>
/// Inherits all of the AudioManager behaviour and adds nothing.
/// </summary>
public class Textreader : AudioManager
{
	// Use this for initialization
	void Start ()
	{
	}
}
