// Builds the objects that the game's scenes would hold (the scenes themselves are not part of the
// project): a level, the store over a level, and the world select. The game's own classes do the rest.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Creates a named object and, when a parent is given, parents it before setting the position,
	/// so x and y are relative to the parent; z is always 0. Example: the King made at (0, 1.5)
	/// under Castle sits 1.5 above Castle's origin.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Puts a Renderer on the sprite's object before adding the tk2dSprite; the object sits at the
	/// parent's origin.
	/// </summary>
	static tk2dSprite Sprite(string name, Transform parent) {
		GameObject go = Make(name, parent);
		Add<Renderer>(go);
		return Add<tk2dSprite>(go);
	}

	/// <summary>
	/// Gives the label two child objects, front and back, each with its own Renderer and
	/// tk2dTextMesh, and assigns them to FrontText and BackText.
	/// </summary>
	static BasicTextLabel Label(string name, Transform parent) {
		GameObject go = Make(name, parent);
		BasicTextLabel label = Add<BasicTextLabel>(go);
		GameObject front = Make("front", go.transform);
		Add<Renderer>(front);
		label.FrontText = Add<tk2dTextMesh>(front);
		GameObject back = Make("back", go.transform);
		Add<Renderer>(back);
		label.BackText = Add<tk2dTextMesh>(back);
		return label;
	}

	/// <summary>
	/// The MainCamera tag is what lets Unity's Camera.main find this camera; it stands at y 7.5,
	/// the same height as each world in WorldSelect.
	/// </summary>
	static void Camera() {
		GameObject cam = Make("Main Camera", null, 0, 7.5f);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		Add<tk2dCamera>(cam);
	}

	/// <summary>A level scene playing Resources/Levels/levelName.</summary>
	public static LevelManager Level(string levelName) {
		// Store calls Level and so gets this reset too; WorldSelect makes its own call.
		Engine.Reset();
		// The project's collision matrix: thrown knights pass through each other.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Knights"), LayerMask.NameToLayer("Knights"));
		Camera();

		GameObject sound = Make("SoundManager", null);
		Add<MasterAudioInitializer>(sound);
		Add<SoundManager>(sound);

		GameObject hudObject = Make("HUD", null);
		HUD hud = Add<HUD>(hudObject);
		GameObject count = Make("ResourceCount", hudObject.transform, 8, 14);
		hud.resourceCount = Add<tk2dTextMesh>(count);

		ScoreManager scoreManager = Add<ScoreManager>(Make("ScoreManager", null));

		GameObject shots = Make("ShotController", null, 0, 1.5f);
		LineRenderer line = Add<LineRenderer>(shots);
		Add<ShotController>(shots).trajectoryRenderer = line;

		GameObject castle = Make("Castle", Make("CastleContainer", null).transform);
		GameObject king = Make("King", castle.transform, 0, 1.5f);
		Add<SkeletonAnimation>(king);
		Add<King>(king);

		GameObject background = Make("Background", null);
		// Each feet object gets left foot and right foot children. They are all made before
		// Background is added, and Unity runs a component's Awake as soon as it is added to an
		// active object.
		foreach (string side in new string[] { "left_knight_feet", "right_knight_feet" }) {
			GameObject feet = Make(side, background.transform);
			Make("left foot", feet.transform);
			Make("right foot", feet.transform);
		}
		Add<Background>(background);
		Add<Sun>(Make("Sun", null));
		Add<ScreenManager>(Make("ScreenManager", null));

		// Its fields are set before it wakes, as a scene would have them.
		GameObject managerObject = Make("LevelManager", null);
		// Awake of a component added while its object is inactive waits for the SetActive(true)
		// below.
		managerObject.SetActive(false);
		LevelManager manager = Add<LevelManager>(managerObject);
		manager.levelName = levelName;
		manager.hud = hud;
		manager.scoreManager = scoreManager;
		manager.overlay = Sprite("Overlay", managerObject.transform);
		managerObject.SetActive(true);
		return manager;
	}

	/// <summary>The store screen over a level, shown.</summary>
	public static StoreScreen Store(string levelName) {
		// The LevelManager from Level is not kept; the store is built at y 23 alongside that
		// level's objects.
		Level(levelName);

		GameObject screenObject = Make("StoreScreen", null, 0, 23);
		screenObject.SetActive(false);
		StoreScreen screen = Add<StoreScreen>(screenObject);
		foreach (string button in new string[] { "PlayButton", "LevelSelectButton" }) {
			GameObject buttonObject = Sprite(button, screenObject.transform).gameObject;
			Add<tk2dUIItem>(buttonObject);
		}

		GameObject storeObject = Make("StoreManager", screenObject.transform);
		StoreManager store = Add<StoreManager>(storeObject);
		GameObject title = Make("Title", storeObject.transform);
		Sprite("store_title_off", title.transform);
		Add<tk2dUIItem>(Sprite("store_title", title.transform).gameObject);

		GameObject coins = Make("CoinBalance", storeObject.transform);
		Add<tk2dUIItem>(coins);
		store.coinBalance = Label("Label", coins.transform);
		store.coinIcon = Sprite("CoinIcon", coins.transform);
		store.gemBalance = Label("Label", Make("GemBalance", storeObject.transform).transform);

		GameObject panels = Make("CategoryPanels", storeObject.transform);
		string[] categories = { "upgrades", "powerups" };
		// Example: i 0 gives upgradesItems at x 0 and upgradesTab at (-4, 6); i 1 gives
		// powerupsItems at x 14 and powerupsTab at (4, 6). targetPanel is i, which is also the
		// panel's child index under CategoryPanels.
		for (int i = 0; i < categories.Length; i++) {
			GameObject panel = Make(categories[i] + "Items", panels.transform, 14 * i, 0);
			tk2dUIScrollableArea area = Add<tk2dUIScrollableArea>(panel);
			area.contentContainer = Make("Content", panel.transform);
			area.ContentLayoutContainer = Add<tk2dUILayoutContainer>(area.contentContainer);

			GameObject tab = Make(categories[i] + "Tab", storeObject.transform, -4 + 8 * i, 6);
			StoreCategoryButton button = Add<StoreCategoryButton>(tab);
			button.offImage = Sprite("off", tab.transform);
			button.onImage = Sprite("on", tab.transform);
			button.categoryPanels = panels;
			button.targetPanel = i;
		}

		// The screen is activated first, so its components wake with their fields set; Show is
		// then called on the live screen.
		screenObject.SetActive(true);
		screen.Show();
		return screen;
	}

	/// <summary>The world select: a scrolling strip of worlds and the level box they zoom into.</summary>
	public static WorldSelectScreen WorldSelect() {
		Engine.Reset();
		Camera();
		Add<SoundManager>(Make("SoundManager", null));

		GameObject screenObject = Make("WorldSelectScreen", null);
		tk2dUIScrollableArea area = Add<tk2dUIScrollableArea>(screenObject);
		area.contentContainer = Make("Content", screenObject.transform);
		// 20 is also the x step between the worlds placed in the loop below.
		area.ContentLength = 20;
		WorldSelectScreen screen = Add<WorldSelectScreen>(screenObject);
		screen.scrollable = area;

		GameObject box = Make("LevelSelectBox", null, 0, 21.7f);
		Rigidbody2D body = Add<Rigidbody2D>(box);
		// Kinematic, so the box's Rigidbody2D is moved only by code, not by gravity or collisions.
		body.isKinematic = true;
		LevelSelectBox levelSelect = Add<LevelSelectBox>(box);
		GameObject inner = Make("InnerContainer", box.transform);
		Add<tk2dUIItem>(Make("BasicButton", inner.transform));
		levelSelect.worldTitle = Label("Title", inner.transform);

		for (int i = 1; i <= 2; i++) {
			// World1 lands at x 0 and World2 at x 20, both at y 7.5, inside the scroll area's
			// content.
			GameObject worldObject = Make("World" + i, area.contentContainer.transform, 20 * (i - 1), 7.5f);
			foreach (string layer in new string[] { "frontLayer", "midLayer", "backLayer" }) Make(layer, worldObject.transform);
			// Find succeeds because backLayer was made on the line before.
			Make("sun", worldObject.transform.Find("backLayer"));
			WorldItem world = Add<WorldItem>(worldObject);
			world.worldNumber = i;
			world.worldSelect = screen;
			world.levelSelect = levelSelect;
			// Taps on the world reach WorldItem through its UI item, as the scene wires them.
			tk2dUIItem item = Add<tk2dUIItem>(worldObject);
			item.OnDown += world.OnDown;
			item.OnUp += world.OnRelease;
		}
		return screen;
	}
}
