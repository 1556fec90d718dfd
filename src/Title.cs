/*
 * Pressing Space on the title screen opens the player-count screen.
 */
using UnityEngine;

public class Title : MonoBehaviour
{
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Application.LoadLevel("Select_nb_players");
		}
	}
}
