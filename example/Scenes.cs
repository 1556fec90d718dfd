/*
 * Registers a builder under each scene name the game loads, and Engine.Load runs it to build that
 * scene. Each builder creates the game objects for its scene and adds the scripts. Fields the
 * scripts keep private are filled by reflection through Set, with the same names the scripts
 * declare, and the pictures, texts, textures and sounds are new objects named after their field.
 * Objects that are copied at run time, such as bullets, mines, characters and pickups, are passed
 * to Engine.Prefab, which takes them and their children out of the running scene. Layouts are
 * computed from pixel or unit positions, so the arithmetic below fixes where everything lands.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene of the game in code, in place of the engine's saved scenes: the objects, the
/// scripts with their serialized fields set, and blank placeholder textures and sounds named after
/// their field. The screen is 960 by 540; GUI rectangles are in pixels from the bottom left.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Used both for the select screen's textures and for the arena's character prefabs, so the two
	/// always have the same count.
	/// </summary>
	public const int CHARACTERS = 4;

	public static void Register()
	{
		// Program checks its start argument against these names, and Application.LoadLevel refuses
		// any other name.
		Engine.Register("Title", Title);
		Engine.Register("Select_nb_players", SelectNbPlayers);
		Engine.Register("Select_characters", SelectCharacters);
		Engine.Register("Select_levels", SelectLevels);
		Engine.Register("Tutoriel", Tutoriel);
		// Three names build the same arena.
		Engine.Register("ArenaI-1", Arena);
		Engine.Register("ArenaI-2", Arena);
		Engine.Register("Arena", Arena);
		Engine.Register("End_of_round", EndOfRound);
		Engine.Register("Menu", () => new GameObject("Menu").AddComponent<Menu>());
		Engine.Register("Levels", LevelMap);
	}

	/// <summary>
	/// Sets a script's field, serialized or public, as the editor would.
	/// </summary>
	static void Set(object script, string field, object value)
	{
		// GetField returns null for a name the script does not declare, and SetValue then throws,
		// so every name passed to Set must match a field exactly.
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
	}

	static GameObject Child(string name, GameObject parent, Vector3 position)
	{
		var g = new GameObject(name);
		// A null parent makes a root object.
		g.transform.parent = parent == null ? null : parent.transform;
		g.transform.position = position;
		return g;
	}

	static GUITexture Picture(string name, Texture texture, float x, float y, float width, float height)
	{
		GUITexture picture = new GameObject(name).AddComponent<GUITexture>();
		picture.texture = texture;
		picture.pixelInset = new Rect(x, y, width, height);
		return picture;
	}

	/// <summary>
	/// A text authored for a 1920 wide screen, which ChangeTextSize scales to the real one.
	/// </summary>
	static GUIText Text(string name, string text, int fontSize)
	{
		var g = new GameObject(name);
		GUIText guiText = g.AddComponent<GUIText>();
		guiText.text = text;
		guiText.fontSize = fontSize;
		Set(g.AddComponent<ChangeTextSize>(), "screenWidth", 1920);
		return guiText;
	}

	/// <summary>
	/// Used for both BoxCollider and CharacterController; both take a size and a trigger flag here.
	/// </summary>
	static T Box<T>(GameObject g, Vector3 size, bool isTrigger) where T : Collider, new()
	{
		T box = g.AddComponent<T>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	static void Title()
	{
		Picture("title", new Texture("title"), 0, 0, 960, 540);
		Text("press_space", "Press Space", 60);
		new GameObject("Title").AddComponent<Title>();
	}

	static void SelectNbPlayers()
	{
		MenuNbPlayers menu = new GameObject("MenuNbPlayers").AddComponent<MenuNbPlayers>();
		// One button per player count from 2 to 8, 130 px apart: the 8-player button starts at 25
		// + 6 × 130 = 805 and ends at 925, inside the 960 px screen.
		for (int count = 2; count <= 8; count++)
		{
			Button(menu, count + "_players", 25 + (count - 2) * 130, 320, 120, 90);
		}
		Button(menu, "keyboard", 200, 170, 240, 90);
		Button(menu, "shared_controllers", 520, 170, 240, 90);
		Button(menu, "next", 760, 30, 170, 80);
	}

	/// <summary>
	/// Loads the on, over and off textures for a button and a picture that starts on off. It relies
	/// on MenuNbPlayers naming its fields gui_NAME_STATE and guiTexture_NAME.
	/// </summary>
	static void Button(MenuNbPlayers menu, string button, float x, float y, float width, float height)
	{
		foreach (string state in new[] { "on", "over", "off" })
		{
			Set(menu, "gui_" + button + "_" + state, new Texture("gui_" + button + "_" + state));
		}
		Set(menu, "guiTexture_" + button, Picture("guiTexture_" + button, new Texture("gui_" + button + "_off"), x, y, width, height));
	}

	static void SelectCharacters()
	{
		MenuSelectCharacters menu = new GameObject("MenuSelectCharacters").AddComponent<MenuSelectCharacters>();
		// One texture per character; every slot below starts on character 1.
		var available = new Texture[CHARACTERS];
		for (int i = 0; i < CHARACTERS; i++)
		{
			available[i] = new Texture("character_" + (i + 1));
		}
		// A single instance, shared by all eight frames and by the frameRed field.
		var frameRed = new Texture("frameRed");
		GUITexture[] up = new GUITexture[8], down = new GUITexture[8], characters = new GUITexture[8], frames = new GUITexture[8];
		for (int i = 0; i < 8; i++)
		{
			// Eight slots 118 px apart: slot 8 has x = 10 + 7 × 118 = 836, and its frame ends at
			// 832 + 108 = 940.
			float x = 10 + i * 118;
			up[i] = Picture("arrowUp_" + (i + 1), new Texture("arrowUp"), x + 30, 400, 40, 40);
			// The frame is 4 px larger than the character picture on every side: 226 against 230,
			// and 108 = 100 + 8 wide.
			frames[i] = Picture("frame_" + (i + 1), frameRed, x - 4, 226, 108, 158);
			characters[i] = Picture("character_" + (i + 1), available[0], x, 230, 100, 150);
			down[i] = Picture("arrowDown_" + (i + 1), new Texture("arrowDown"), x + 30, 170, 40, 40);
		}
		Set(menu, "arrowsUp", up);
		Set(menu, "arrowsDown", down);
		Set(menu, "characters", characters);
		Set(menu, "frameCharacters", frames);
		Set(menu, "charactersAvailable", available);
		Set(menu, "frameGreen", new Texture("frameGreen"));
		Set(menu, "frameRed", frameRed);
	}

	static void SelectLevels()
	{
		MenuSelectLevels menu = new GameObject("MenuSelectLevels").AddComponent<MenuSelectLevels>();
		Texture[] arenas = { new Texture("arena_1"), new Texture("arena_2") };
		Set(menu, "levels", arenas);
		// The text starts from Game.nbRounds as it stands when the scene is built.
		Set(menu, "numberOfRounds", Text("numberOfRounds", Game.nbRounds.ToString(), 80));
		Set(menu, "arrowLeftRounds", Picture("arrowLeftRounds", new Texture("arrowLeft"), 380, 420, 50, 50));
		Set(menu, "arrowRightRounds", Picture("arrowRightRounds", new Texture("arrowRight"), 530, 420, 50, 50));
		// The picture starts on the first arena, and the same array is stored in levels.
		Set(menu, "levelGUITexture", Picture("level", arenas[0], 330, 200, 300, 170));
		Set(menu, "arrowLeftLevel", Picture("arrowLeftLevel", new Texture("arrowLeft"), 260, 260, 50, 50));
		Set(menu, "arrowRightLevel", Picture("arrowRightLevel", new Texture("arrowRight"), 650, 260, 50, 50));
		Set(menu, "play", Picture("play", new Texture("play_off"), 380, 60, 200, 80));
		foreach (string state in new[] { "off", "over", "on" })
		{
			Set(menu, "play_" + state, new Texture("play_" + state));
		}
	}

	static void Tutoriel()
	{
		Tutoriel tutoriel = new GameObject("Tutoriel").AddComponent<Tutoriel>();
		Set(tutoriel, "tutorielTextures", new[] { new Texture("tutoriel_1"), new Texture("tutoriel_2"), new Texture("tutoriel_3") });
		// A full-screen picture built with a null texture.
		Set(tutoriel, "tutorielGUI", Picture("tutorielGUI", null, 0, 0, 960, 540));
	}

	static void EndOfRound()
	{
		var g = new GameObject("MenuEndOfRound");
		MenuEndOfRound menu = g.AddComponent<MenuEndOfRound>();
		// The victory clip goes on the menu object's own AudioSource.
		g.AddComponent<AudioSource>().clip = new AudioClip("sound_victory");
		var roundsWon = new GUIText[8];
		for (int i = 0; i < 8; i++)
		{
			// Eight texts, one per possible player, all empty at first.
			roundsWon[i] = Text("roundsWon_P" + (i + 1), "", 60);
		}
		Set(menu, "guiTextRoundsWon", roundsWon);
		Set(menu, "titleRounds", Text("titleRounds", "End of round", 80));
	}

	/// <summary>
	/// The older mouse-driven level map, seen by an orthographic camera 8 units wide: one page of
	/// buttons around x = 0, the next around x = 8.
	/// </summary>
	static void LevelMap()
	{
		GameObject camera = Child("Main Camera", null, new Vector3(0, 1, -10));
		// An orthographic size of 2.25 is half the view height, so 4.5 units show vertically, and
		// at 960 × 540 that is 4.5 × 16 / 9 = 8 units across.
		camera.AddComponent<Camera>().orthographicSize = 2.25f;
		camera.AddComponent<select_lvl>();
		// Only the two level buttons are tagged lvl and carry a button_menu with a level name; c,
		// d and g are untagged.
		MapButton("lvl_1", new Vector3(0, 1, 0), "lvl").AddComponent<button_menu>().level = "ArenaI-1";
		MapButton("c", new Vector3(0, -0.5f, 0), "Untagged");
		MapButton("d", new Vector3(3, -0.5f, 0), "Untagged");
		MapButton("g", new Vector3(5, -0.5f, 0), "Untagged");
		MapButton("lvl_2", new Vector3(8, 1, 0), "lvl").AddComponent<button_menu>().level = "ArenaI-2";
	}

	static GameObject MapButton(string name, Vector3 position, string tag)
	{
		GameObject button = Child(name, null, position);
		button.tag = tag;
		button.AddComponent<Renderer>().material.mainTexture = new Texture(name);
		// A solid one-unit box.
		Box<BoxCollider>(button, Vector3.one, false);
		return button;
	}

	/// <summary>
	/// A 20 by 20 arena seen from above and behind, walled in, with eight spawn points.
	/// </summary>
	static void Arena()
	{
		var main = new GameObject("Main");
		Game game = main.AddComponent<Game>();
		main.AddComponent<AudioSource>();
		GameObject startTimer = Child("start_timer", main, new Vector3(0, 3, 0));
		startTimer.AddComponent<Renderer>();
		game.start_timer = startTimer;
		// The countdown textures go into fields that may be private, so they are set through Set.
		foreach (string t in new[] { "t3", "t2", "t1", "t0" })
		{
			Set(game, t, new Texture(t));
		}
		game.sound_dead = new AudioClip("sound_dead");

		GameObject camera = Child("Main Camera", null, new Vector3(0, 18, -14));
		camera.AddComponent<Camera>();
		// The look direction is the negative of the camera's position, so it aims at the arena's
		// centre, the origin.
		camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -18, 14));

		var spawns = new GameObject("spawns");
		// The spawns read as (-6,-6), (6,6), (-6,6), (6,-6), (0,-6), (0,6), (-6,0), (6,0): the
		// first two are opposite corners, and the last four sit at the middle of each side.
		float[] x = { -6, 6, -6, 6, 0, 0, -6, 6 }, z = { -6, 6, 6, -6, -6, 6, 0, 0 };
		for (int i = 0; i < 8; i++)
		{
			game.spawn.Add(Child("spawn_" + (i + 1), spawns, new Vector3(x[i], 0, z[i])));
		}
		// A wall one unit thick at ±10.5 has its inner face at ±10, which bounds the 20 by 20
		// floor; a length of 22 closes the corners.
		Wall("wall_north", new Vector3(0, 1, 10.5f), new Vector3(22, 4, 1));
		Wall("wall_south", new Vector3(0, 1, -10.5f), new Vector3(22, 4, 1));
		Wall("wall_east", new Vector3(10.5f, 1, 0), new Vector3(1, 4, 22));
		Wall("wall_west", new Vector3(-10.5f, 1, 0), new Vector3(1, 4, 22));

		// The hunter's bullet has a start_speed of 12 and the hunted's 15, while both share a
		// moveSpeed of 12.
		GameObject hunterBullet = Bullet("bullet_hunter", true, 12);
		GameObject huntedBullet = Bullet("bullet_hunted", false, 15);
		GameObject mine = Mine();
		// One character prefab per texture, numbered from 1.
		game.model_joueur = new GameObject[CHARACTERS];
		for (int i = 0; i < CHARACTERS; i++)
		{
			game.model_joueur[i] = Character(i + 1, hunterBullet, huntedBullet, mine);
		}

		spawn_bonus spawner = new GameObject("spawn_bonus").AddComponent<spawn_bonus>();
		// A 16 by 16 area, inside the 20 by 20 arena, with at most three bonuses.
		spawner.width = 16;
		spawner.height = 16;
		spawner.nb_bonus_max = 3;
		string[] effects = { "add_time", "take_time", "add_speed", "immunite", "mine", "take_time_for_all" };
		for (int i = 0; i < effects.Length; i++)
		{
			var pickup = new GameObject("bonus_" + effects[i]);
			bonus effect = pickup.AddComponent<bonus>();
			// Each pickup sets to true the one bool field named by its effect, and is stored as
			// obj1 to obj6 in the order of effects.
			Set(effect, effects[i], true);
			effect.go_mine = mine;
			effect.sound_take_bonus = new AudioClip("sound_take_bonus");
			Box<BoxCollider>(pickup, Vector3.one, true);
			pickup.AddComponent<AudioSource>();
			pickup.AddComponent<Renderer>().material.mainTexture = new Texture("bonus_" + effects[i]);
			Set(spawner, "obj" + (i + 1), Engine.Prefab(pickup));
		}
	}

	static void Wall(string name, Vector3 position, Vector3 size)
	{
		GameObject wall = Child(name, null, position);
		wall.tag = "wall";
		wall.AddComponent<Renderer>().material.mainTexture = new Texture("wall");
		Box<BoxCollider>(wall, size, false);
	}

	/// <summary>
	/// The hunter's bullet bounces; the others' is a trigger. The trail is the first child; the
	/// ball, drawn, is the second.
	/// </summary>
	static GameObject Bullet(string name, bool hunter, float speed)
	{
		var g = new GameObject(name);
		bullet shot = g.AddComponent<bullet>();
		shot.hunter = hunter;
		shot.start_speed = speed;
		shot.moveSpeed = 12;
		shot.rotationSpeed = 10;
		foreach (string sound in new[] { "sound_bullet", "sound_bullet_hunter", "sound_bullet_back", "sound_bullet_wall" })
		{
			Set(shot, sound, new AudioClip(sound));
		}
		g.AddComponent<Rigidbody>();
		// A hunter bullet is solid, and any other bullet is a trigger.
		Box<BoxCollider>(g, new Vector3(0.5f, 0.5f, 0.5f), !hunter);
		g.AddComponent<AudioSource>();
		Child("trail", g, Vector3.zero).AddComponent<TrailRenderer>();
		Child("ball", g, Vector3.zero).AddComponent<Renderer>().material.mainTexture = new Texture(name);
		return Engine.Prefab(g);
	}

	/// <summary>
	/// A mine whose inactive child is the slow zone that it releases.
	/// </summary>
	static GameObject Mine()
	{
		var g = new GameObject("mine");
		g.AddComponent<mine>();
		Box<BoxCollider>(g, Vector3.one, true);
		g.AddComponent<Renderer>().material.mainTexture = new Texture("mine");
		GameObject zone = Child("zone_lente", g, Vector3.zero);
		zone.AddComponent<zone_lente>();
		// The slow zone is a 4 by 2 by 4 trigger, built inactive.
		Box<BoxCollider>(zone, new Vector3(4, 2, 4), true);
		zone.AddComponent<Renderer>().material.mainTexture = new Texture("zone_lente");
		zone.SetActive(false);
		return Engine.Prefab(g);
	}

	/// <summary>
	/// A character: the bullet leaves from spawn, ahead of it, and a mine is dropped at spawn_mine,
	/// behind it, both clear of its own collider.
	/// </summary>
	static GameObject Character(int number, GameObject hunterBullet, GameObject huntedBullet, GameObject mine)
	{
		// Tagged Player.
		var g = new GameObject("character_" + number) { tag = "Player" };
		// The box is 1 deep, so its half-depth is 0.5. A 0.5 bullet at z 1.3 spans 1.05 to 1.55,
		// and a one-unit mine at z -1.6 spans -2.1 to -1.1, both outside it.
		Box<CharacterController>(g, new Vector3(1, 2, 1), false);
		g.AddComponent<Renderer>().material.mainTexture = new Texture("character_" + number);
		// This one AudioSource also serves as source_3s.
		AudioSource source = g.AddComponent<AudioSource>();
		Child("model", g, Vector3.zero).AddComponent<Animator>();
		GameObject text = Child("text", g, Vector3.zero);
		text.AddComponent<TextMesh>().characterSize = 0.08f;
		// The shield is built inactive, with a 2.4 by 2 by 2.4 box.
		GameObject shield = Child("bouclier", g, Vector3.zero);
		Box<BoxCollider>(shield, new Vector3(2.4f, 2, 2.4f), false);
		shield.AddComponent<Renderer>().material.mainTexture = new Texture("bouclier");
		shield.SetActive(false);

		Avatar avatar = g.AddComponent<Avatar>();
		avatar.text = text;
		avatar.bouclier = shield;
		avatar.mine = mine;
		avatar.spawn_mine = Child("spawn_mine", g, new Vector3(0, 0, -1.6f));
		avatar.sound_new_hunter = new AudioClip("sound_new_hunter");
		avatar.sound_3s = new AudioClip("sound_3s");
		avatar.source_3s = source;

		fire gun = g.AddComponent<fire>();
		gun.bullet_hunter = hunterBullet;
		gun.bullet_hunted = huntedBullet;
		gun.spawn = Child("spawn", g, new Vector3(0, 0, 1.3f));
		// spawnMuerte sits 1.5 above the character and is set through Set.
		Set(gun, "spawnMuerte", Child("spawnMuerte", g, new Vector3(0, 1.5f, 0)));
		return Engine.Prefab(g);
	}
}
