/*
 * Drives the game scene by scene through text commands and checks the outcome in the static Game
 * fields, PlayerPrefs and the objects on screen. Each test first calls Reset, which calls
 * Engine.Reset and Game.Reset, writes the settings and seeds the random generator. It then starts
 * a scene with Program.Start and passes commands such as key, press, hold, click, gui and wait to
 * Program.Run in order. Helpers read what is shown: a GUITexture's texture name, a GUIText's text,
 * or a private float of an Avatar. Because all of this state is static and shared, the assembly
 * attribute runs the tests one at a time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, each through the example's scenes and commands.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Runs once for the class. Engine.log is replaced with a lambda that discards each line, so
	/// logged sounds print nothing.
	/// </summary>
	static JobTests()
	{
		Scenes.Register();
		Engine.log = line => { };
	}

	/// <summary>
	/// A fresh engine and game, with the given saved settings and pads.
	/// </summary>
	static void Reset(int useKeyboard = 1, int oneGamepadForTwo = 1, int pads = 0)
	{
		// Game.Reset is followed by explicit values, so every test starts with two players, one
		// round, no wins, the first level and fresh arrays of eight. The fixed seed makes random
		// draws repeat from run to run.
		Engine.Reset();
		Engine.SetPads(pads);
		Game.Reset();
		Game.nbPlayers = 2;
		Game.nbRounds = 1;
		Game.roundsWon = new int[8];
		Game.levelIndex = 0;
		Game.firstGame = true;
		Game.charactersIndex = new int[8];
		PlayerPrefs.SetInt("UseKeyboard", useKeyboard);
		PlayerPrefs.SetInt("OneGamepadForTwo", oneGamepadForTwo);
		UnityEngine.Random.seed = 1;
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Run(command);
		}
	}

	/// <summary>
	/// GameObject.Find only returns objects active in the hierarchy. An inactive or missing name
	/// gives null here and then a NullReferenceException.
	/// </summary>
	static string Picture(string name)
	{
		return GameObject.Find(name).GetComponent<GUITexture>().texture.name;
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<GUIText>().text;
	}

	/// <summary>
	/// The named field must be a private instance float of Avatar. A wrong name makes GetField
	/// return null, and another type fails the cast.
	/// </summary>
	static float Field(Avatar avatar, string name)
	{
		return (float)typeof(Avatar).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(avatar);
	}

	/// <summary>
	/// An arena with the bonus spawner kept full, after the countdown.
	/// </summary>
	static void PlayArena(int useKeyboard = 1, int oneGamepadForTwo = 1, int players = 2)
	{
		// Reset forces two players, so the count is set afterwards. nb_bonus is set before the
		// scene starts.
		Reset(useKeyboard, oneGamepadForTwo);
		Game.nbPlayers = players;
		spawn_bonus.nb_bonus = 99;
		Program.Start("ArenaI-1");
		Run("wait 5.1");
	}

	[Fact]
	public void TitleSpaceOpensPlayerCount()
	{
		Reset();
		Program.Start("Title");
		Run("key Escape");
		Assert.Equal("Title", Application.loadedLevelName);
		Run("key Space");
		Assert.Equal("Select_nb_players", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerCountFollowsPadsAndToggles()
	{
		Reset(0, 0, pads: 2);
		Program.Start("Select_nb_players");
		// Clicks are screen pixels tested against each GUITexture's pixelInset, counted from the
		// bottom left.
		Run("click 735 365");
		Assert.Equal(2, Game.nbPlayers);
		Assert.True(GameObject.Find("guiTexture_7_players").GetComponent<GUITexture>().color.a < 1);

		Run("click 345 365");
		Assert.Equal(4, Game.nbPlayers);
		Assert.Equal("gui_4_players_on", Picture("guiTexture_4_players"));
		// Reset wrote 0 for both settings, so choosing four players with two pads switched
		// OneGamepadForTwo on and left UseKeyboard off.
		Assert.Equal(0, PlayerPrefs.GetInt("UseKeyboard"));
		Assert.Equal(1, PlayerPrefs.GetInt("OneGamepadForTwo"));

		Run("click 640 215");
		Assert.Equal(2, Game.nbPlayers);
		Assert.Equal(0, PlayerPrefs.GetInt("OneGamepadForTwo"));
		Assert.Equal("gui_shared_controllers_over", Picture("guiTexture_shared_controllers"));
		Assert.Equal("gui_2_players_on", Picture("guiTexture_2_players"));
		Assert.Equal("gui_4_players_off", Picture("guiTexture_4_players"));

		Run("click 845 70");
		Assert.Equal("Select_characters", Application.loadedLevelName);

		// With no pads, each toggle turned off keeps the count at two.
		Reset(0, 0);
		Program.Start("Select_nb_players");
		// These nine toggle clicks run with no pads at all, and the count must end at two.
		Run("click 320 215", "click 320 215", "click 640 215", "click 320 215", "click 320 215", "click 640 215", "click 320 215", "click 640 215", "click 640 215");
		Assert.Equal(2, Game.nbPlayers);
		Assert.Equal("gui_2_players_on", Picture("guiTexture_2_players"));
	}

	[Fact]
	public void CharacterSlotsCycleAndReady()
	{
		Reset();
		Program.Start("Select_characters");
		Assert.False(GameObject.Find("character_3").GetComponent<GUITexture>().enabled);
		// Each step is a hold followed by a release to 0. Stepping down from index 0 wraps to the
		// last character.
		Run("hold Vertical_Keyboard_P1 -1", "hold Vertical_Keyboard_P1 0");
		Assert.Equal(Scenes.CHARACTERS - 1, Game.charactersIndex[0]);
		Assert.Equal("character_4", Picture("character_1"));
		// Two steps up from the last index wrap to 0 and then reach 1. Player two's index stays 0.
		Run("hold Vertical_Keyboard_P1 1", "hold Vertical_Keyboard_P1 0", "hold Vertical_Keyboard_P1 1", "hold Vertical_Keyboard_P1 0");
		Assert.Equal(1, Game.charactersIndex[0]);
		Assert.Equal(0, Game.charactersIndex[1]);

		Run("press Fire_Keyboard_P1");
		Assert.Equal("frameGreen", Picture("frame_1"));
		Assert.Equal("Select_characters", Application.loadedLevelName);
		Run("press Fire_Keyboard_P2");
		Assert.Equal("Select_levels", Application.loadedLevelName);

		// Game.charactersIndex is static and not reset here, so the reloaded scene shows index 1
		// as character_2.
		Program.Start("Select_characters");
		Assert.Equal("character_2", Picture("character_1"));
		Run("key Escape");
		Assert.Equal("Select_nb_players", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutSharedPadsPlayerTwoGetsTheCharacterOfItsSlot()
	{
		Reset(0, 0, pads: 2);
		Program.Start("Select_characters");
		Assert.False(GameObject.Find("character_2").GetComponent<GUITexture>().enabled);
		// Player two reads the P3 axes here. Two steps from index 0 give index 2, whose avatar is
		// named character_3, following the index + 1 naming.
		Run("hold Vertical_P3 1", "hold Vertical_P3 0", "hold Vertical_P3 1", "hold Vertical_P3 0", "press Fire_P1", "press Fire_P3");
		Assert.Equal("Select_levels", Application.loadedLevelName);
		Program.Start("ArenaI-1");
		Assert.Equal("character_1(Clone)", Avatar.AVATARS[0].name);
		Assert.Equal("character_3(Clone)", Avatar.AVATARS[1].name);
	}

	[Fact]
	public void LevelSelectChoosesRoundsArenaAndPlay()
	{
		Reset();
		// With firstGame false, Fire goes straight to the arena. The later part sets it true to
		// reach the tutorial instead.
		Game.firstGame = false;
		Program.Start("Select_levels");
		// One step left from one round wraps to 6, and one step right wraps back to 1.
		Run("hold Horizontal_Keyboard_P1 -1", "hold Horizontal_Keyboard_P1 0");
		Assert.Equal(6, Game.nbRounds);
		Run("hold Horizontal_Keyboard_P1 1", "hold Horizontal_Keyboard_P1 0");
		Assert.Equal(1, Game.nbRounds);
		Assert.Equal("1", Text("numberOfRounds"));

		Run("hold Vertical_Keyboard_P1 -1", "hold Vertical_Keyboard_P1 0", "hold Horizontal_Keyboard_P1 1", "hold Horizontal_Keyboard_P1 0");
		Assert.Equal("arena_2", Picture("level"));
		Run("hold Vertical_Keyboard_P1 -1", "hold Vertical_Keyboard_P1 0", "press Fire_Keyboard_P1");
		Assert.Equal("ArenaI-2", Application.loadedLevelName);

		Game.firstGame = true;
		Program.Start("Select_levels");
		Run("hold Vertical_Keyboard_P1 1", "hold Vertical_Keyboard_P1 0", "press Fire_Keyboard_P1");
		Assert.Equal("Tutoriel", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialPagesThenLoadsTheArena()
	{
		Reset();
		Program.Start("Tutoriel");
		// Set after the scene starts but before the last page, so the final Fire reads index 1 and
		// loads ArenaI-2.
		Game.levelIndex = 1;
		Assert.Equal("tutoriel_1", Picture("tutorielGUI"));
		Run("press Fire_Keyboard_P1");
		Assert.Equal("tutoriel_2", Picture("tutorielGUI"));
		Run("press Fire_Keyboard_P1", "press Fire_Keyboard_P1");
		Assert.Equal("ArenaI-2", Application.loadedLevelName);
		Assert.False(Game.firstGame);
	}

	[Fact]
	public void ArenaRoundPassesTheHunterAndEnds()
	{
		PlayArena();
		Assert.True(Game.begin);
		Avatar hunter = Avatar.AVATARS.Single(a => a.IsHunter);
		Avatar other = Avatar.AVATARS.Single(a => !a.IsHunter);

		hunter.transform.position = new Vector3(0, 0, 0);
		other.transform.position = new Vector3(4, 0, 0);
		fire gun = hunter.GetComponent<fire>();
		// Child 1 of LaMuerte holds the weapon shown in hand. It is hidden while a bullet is out.
		Renderer held = gun.LaMuerte.transform.GetChild(1).renderer;
		Run("press Fire_Keyboard_P" + hunter.NoPlayer, "wait 0.2");
		Assert.False(held.enabled);
		Run("press Fire_Keyboard_P" + hunter.NoPlayer, "wait 0.6");
		// The overloaded == counts a destroyed bullet as null, which a plain reference check would
		// not.
		Assert.True(gun.CurrentBullet == null);
		Assert.True(held.enabled);

		// Placed 4 units away on z, the target is hit by this shot. The roles then swap and the
		// former hunter's shield is active.
		other.transform.position = new Vector3(0, 0, 4);
		Run("press Fire_Keyboard_P" + hunter.NoPlayer, "wait 0.5");
		Assert.True(other.IsHunter);
		Assert.False(hunter.IsHunter);
		Assert.True(hunter.bouclier.activeSelf);

		// After the swap, the player who lost the role fires at the moving new hunter. The loop
		// steps at most 50 frames until that bullet is gone, and the target's Speed must then be
		// 0.
		Run("hold Vertical_Keyboard_P" + other.NoPlayer + " -1", "wait 0.3", "press Fire_Keyboard_P" + hunter.NoPlayer);
		for (int i = 0; i < 50 && hunter.GetComponent<fire>().CurrentBullet != null; i++)
		{
			Engine.Step();
		}
		Assert.Equal(0f, other.Speed);

		Run("hold Vertical_Keyboard_P" + other.NoPlayer + " 0", "wait 2");
		// The number in the TextMesh above the hunter counts down. After another 9 s the hunter is
		// dead, and 1.6 s later the round ends with the win given to the survivor.
		Assert.True(int.Parse(other.text.GetComponent<TextMesh>().text) < 10);
		Run("wait 9");
		Assert.True(other.Dead);
		Run("wait 1.6");
		Assert.Equal("End_of_round", Application.loadedLevelName);
		Assert.Equal(1, Game.roundsWon[hunter.NoPlayer - 1]);
		Assert.Equal(0, Game.roundsWon[other.NoPlayer - 1]);

		// A hunter drawn after a death gets a second of grace.
		PlayArena(players: 3);
		Avatar first = Avatar.AVATARS.Single(a => a.IsHunter);
		Run("wait 11.1");
		Assert.True(first.Dead);
		Avatar drawn = Avatar.AVATARS.Single(a => a.IsHunter);
		float left = Field(drawn, "timer");
		Run("wait 0.5");
		Assert.Equal(left, Field(drawn, "timer"));
	}

	[Fact]
	public void WithKeyboardAndUnsharedPadsPlayerTwoMovesOnTheFirstPad()
	{
		PlayArena(1, 0);
		Avatar second = Avatar.AVATARS[1];
		float x = second.transform.position.x;
		// With the keyboard on and pads not shared, player two reads the first pad's axis.
		Run("hold Horizontal_P1 1", "wait 0.5");
		Assert.True(second.transform.position.x > x + 1);
	}

	[Fact]
	public void BonusesApplyTheirEffects()
	{
		PlayArena();
		Avatar player = Avatar.AVATARS.First(a => !a.IsHunter);
		spawn_bonus spawner = GameObject.Find("spawn_bonus").GetComponent<spawn_bonus>();
		System.Action<GameObject> touch = pickup =>
		{
			// Each pickup is copied onto the player's position, so the next physics step sees a
			// new overlap and sends the trigger messages. The wait then moves the clock on by 0.06
			// s.
			Object.Instantiate(pickup, player.transform.position, Quaternion.identity);
			Run("wait 0.06");
		};

		touch(spawner.obj2);
		Assert.Equal(9f, Field(player, "timer"));
		touch(spawner.obj1);
		touch(spawner.obj1);
		Assert.Equal(10f, Field(player, "timer"));
		touch(spawner.obj3);
		// The speed bonus lifts maxSpeed to 6, and 2 s later it is back at 5.
		Assert.Equal(6f, Field(player, "maxSpeed"));
		Run("wait 2");
		Assert.Equal(5f, Field(player, "maxSpeed"));
		touch(spawner.obj4);
		Assert.True(player.bouclier.activeSelf);
		touch(spawner.obj5);
		Assert.Contains(Engine.Objects(), g => g.name == "mine(Clone)");
		float[] before = Avatar.AVATARS.Select(a => Field(a, "timer")).ToArray();
		touch(spawner.obj6);
		for (int i = 0; i < before.Length; i++)
		{
			// Every avatar's timer must drop by 1 to 1.1. The upper bound leaves room for the 0.06
			// s of the touch's wait.
			Assert.InRange(before[i] - Field(Avatar.AVATARS[i], "timer"), 1f, 1.1f);
		}

		// A mine dropped on the player lowers maxSpeed to 2 and leaves a zone_lente object.
		Object.Instantiate(player.mine, player.transform.position, Quaternion.identity);
		Run("wait 0.1");
		Assert.Equal(2f, Field(player, "maxSpeed"));
		GameObject zone = GameObject.Find("zone_lente");
		Run("wait 3");
		// A destroyed object compares equal to null through the overloaded ==, which is why this
		// is not Assert.Null.
		Assert.True(zone == null);
	}

	[Fact]
	public void EndOfRoundShowsScoresAndGoesOn()
	{
		Reset();
		Game.nbRounds = 2;
		// With two rounds and only one win each at most, the title reads End of round and Fire
		// starts the next arena. That arena is ArenaI-1 because levelIndex is 0.
		Game.roundsWon[1] = 1;
		Program.Start("End_of_round");
		Assert.Equal("1", Text("roundsWon_P2"));
		Assert.Equal("End of round", Text("titleRounds"));
		Run("press Fire_Keyboard_P1");
		Assert.Equal("ArenaI-1", Application.loadedLevelName);

		// Two wins reach nbRounds, so the winner is named. Fire then returns to level select with
		// the rounds and wins reset.
		Game.roundsWon[0] = 2;
		Program.Start("End_of_round");
		Assert.Equal("Player 1 wins !", Text("titleRounds"));
		Assert.Empty(Avatar.AVATARS);
		Assert.Equal(0, spawn_bonus.nb_bonus);
		Run("press Fire_Keyboard_P1");
		Assert.Equal("Select_levels", Application.loadedLevelName);
		Assert.Equal(1, Game.nbRounds);
		Assert.Equal(new int[8], Game.roundsWon);
	}

	[Fact]
	public void SettingsMenuSavesTogglesAndStarts()
	{
		Reset();
		// DeleteAll removes the prefs written by Reset, so both toggles show their starting state.
		PlayerPrefs.DeleteAll();
		Program.Start("Menu");
		Assert.Equal(new[] { "Label \"Use keyboard ?\"", "Toggle on", "Label \"One gamepad for two ?\"", "Toggle on", "Button \"Start game !\"" }, Engine.controls);
		// A gui command names the index of a control in Engine.controls as listed above. Index 1
		// is the first toggle, 3 the second and 4 the button.
		Run("gui 1");
		Assert.Equal(0, PlayerPrefs.GetInt("UseKeyboard"));
		Run("gui 3");
		Assert.Equal(0, PlayerPrefs.GetInt("OneGamepadForTwo"));
		Run("gui 4");
		Assert.Equal("Arena", Application.loadedLevelName);
	}

	[Fact]
	public void LevelMapSlidesLoadsAndErases()
	{
		Reset();
		Program.Start("Levels");
		// Reset had saved two prefs, so the empty result shows this click erased them.
		Run("click 480 90");
		Assert.Empty(Engine.SavedPrefs());
		Run("click 840 90", "wait 5.1");
		// After the slide, the camera's x must be 8 to three decimal places.
		Assert.Equal(8f, Camera.main.transform.position.x, 3);
		Run("click 480 270");
		Assert.Equal("ArenaI-2", Application.loadedLevelName);
	}

	[Fact]
	public void TextScalesWithTheScreenWidth()
	{
		Reset();
		Program.Start("Select_levels");
		Assert.Equal(40, GameObject.Find("numberOfRounds").GetComponent<GUIText>().fontSize);
	}
}
