using UnityEngine;

/// <summary>
/// A level button of the level map; select_lvl calls load_level when it is clicked.
/// </summary>
public class button_menu : MonoBehaviour {

	public string level;

	public void load_level(){
		Application.LoadLevel(level);
	}
}
