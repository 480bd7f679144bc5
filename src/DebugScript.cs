using UnityEngine;
using System;

// ----------------------
// Memory Use Class
// ----------------------
public class DebugScript : MonoBehaviour
{
	/// <summary>
	/// Shows the managed heap in use against total system memory on an NGUI label.
	/// </summary>
	UILabel Label;
	string str;

	public GameObject setobj;
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(this);
		// setobj must carry a UILabel, or Label stays null and Update throws every frame.
		Label = (UILabel)setobj.GetComponent ("UILabel");
	}

    // Update is called once per frame
    void Update () {
		MemoriCheck ();
	}

    void MemoriCheck()
    {
        // usedHeapSize is in bytes and is divided down to MB; systemMemorySize is already in MB.
        str = Profiler.usedHeapSize / 1024 / 1024 + " / " + SystemInfo.systemMemorySize + " MB";
        Label.text = str;
	}
}
