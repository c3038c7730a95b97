using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Seeds default ObscuredPrefs values on startup, then loads the menu scene after a short delay.
/// </summary>
public class FirstInit : MonoBehaviour
{
	private void Start()
	{
		// Each key is written only when it is absent, so values saved in earlier runs are never
		// overwritten.
		if (!ObscuredPrefs.HasKey("noads"))
		{
			ObscuredPrefs.SetBool("noads", false);
		}
		if (!ObscuredPrefs.HasKey("review"))
		{
			ObscuredPrefs.SetBool("review", false);
		}
		if (!ObscuredPrefs.HasKey("rewardLastTime"))
		{
			// Stores the current local time as a string in the current culture's format, so any
			// code that reads it must parse it the same way.
			ObscuredPrefs.SetString("rewardLastTime", DateTime.Now.ToString());
		}
		if (!ObscuredPrefs.HasKey("adLastTime"))
		{
			ObscuredPrefs.SetString("adLastTime", DateTime.Now.ToString());
		}
		if (!ObscuredPrefs.HasKey("lastStage"))
		{
			ObscuredPrefs.SetInt("lastStage", 1);
		}
		if (!ObscuredPrefs.HasKey("level1"))
		{
			ObscuredPrefs.SetInt("level1", 0);
		}
		if (!ObscuredPrefs.HasKey("fuckingCry"))
		{
			ObscuredPrefs.SetInt("fuckingCry", 0);
		}
		if (!ObscuredPrefs.HasKey("curWeapon"))
		{
			ObscuredPrefs.SetString("curWeapon", "single");
			// Also sets a bool keyed by the stored string value itself to true.
			ObscuredPrefs.SetBool("single", true);
		}
		if (!ObscuredPrefs.HasKey("sidecannon"))
		{
			ObscuredPrefs.SetString("sidecannon", "fuck");
			ObscuredPrefs.SetBool("fuck", true);
		}
		// Invoke finds the method by its string name, so renaming next breaks this call without a
		// compile error.
		Invoke("next", 1.5f);
	}

	private void next()
	{
		// The scene is loaded by name, so it must be added to the build settings.
		SceneManager.LoadScene("menu");
	}
}
