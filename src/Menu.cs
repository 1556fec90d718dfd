/*
 * Shows a settings menu whose two toggles are stored in PlayerPrefs, where Avatar's Awake reads
 * them to map players to keyboard or gamepad slots, and its button starts the Arena scene.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	private bool useKeyboard;
	private bool oneGamepadForTwo;

	void Start()
	{
		// The first run stores 1 for both settings and saves, and the toggles show it.
		if(!PlayerPrefs.HasKey("UseKeyboard"))
		{
			useKeyboard = true;
			PlayerPrefs.SetInt("UseKeyboard", 1);
			PlayerPrefs.Save();
		}
		else
		{
			int keyboard = PlayerPrefs.GetInt("UseKeyboard");
			if(keyboard == 1)
			{
				useKeyboard = true;
			}
			else
			{
				useKeyboard = false;
			}
		}
		if(!PlayerPrefs.HasKey("OneGamepadForTwo"))
		{
			oneGamepadForTwo = true;
			PlayerPrefs.SetInt("OneGamepadForTwo", 1);
			PlayerPrefs.Save();
		}
		else
		{
			int controller = PlayerPrefs.GetInt("OneGamepadForTwo");
			if(controller == 1)
			{
				oneGamepadForTwo = true;
			}
			else
			{
				oneGamepadForTwo = false;
			}
		}
	}
	void OnGUI()
	{
		// Centered box half the screen wide and high; its left edge is at 50% - 25% = 25% of the
		// width.
		GUILayout.BeginArea(new Rect((Screen.width / 2.0f) - ((50.0f / 2.0f) / 100.0f * Screen.width), (Screen.height / 2.0f) - ((50.0f / 2.0f) / 100.0f * Screen.height), (50.0f * Screen.width) / 100.0f, (50.0f * Screen.height) / 100.0f), new GUIContent(""), GUI.skin.window);
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent("Use keyboard ?"), GUI.skin.label);
		bool previousKeyboard = useKeyboard;
		useKeyboard = GUILayout.Toggle(useKeyboard, new GUIContent(""), GUI.skin.toggle);
		// Writes and saves only when the toggle changed in this OnGUI pass, not on every call.
		if(useKeyboard != previousKeyboard)
		{
			if(useKeyboard)
			{
				PlayerPrefs.SetInt("UseKeyboard", 1);
			}
			else
			{
				PlayerPrefs.SetInt("UseKeyboard", 0);
			}
			PlayerPrefs.Save();
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent("One gamepad for two ?"), GUI.skin.label);
		bool previousController = oneGamepadForTwo;
		oneGamepadForTwo = GUILayout.Toggle(oneGamepadForTwo, new GUIContent(""), GUI.skin.toggle);
		// Same change-only saving as the keyboard toggle.
		if(oneGamepadForTwo != previousController)
		{
			if(oneGamepadForTwo)
			{
				PlayerPrefs.SetInt("OneGamepadForTwo", 1);
			}
			else
			{
				PlayerPrefs.SetInt("OneGamepadForTwo", 0);
			}
			PlayerPrefs.Save();
		}
		GUILayout.EndHorizontal();
		if(GUILayout.Button("Start game !"))
		{
		    Application.LoadLevel("Arena");
		}
		GUILayout.EndArea();
	}
}
