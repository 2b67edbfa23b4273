// Stand-in for the game's scene data and prefabs of the race (Unity's editor data and asset
// bundles): the HUD (UiCycleHUD with UiPauseDB and UiHelp), the in-game dialogs (UiInGameDB,
// UiTutorialDB, UiEndMonsterDB, UiUnlocked, UiEndGameDB, UiHighScoresOffline, the big-boss
// dialog prefab), the intro camera, and the prefabs the race loads: riders and characters
// (RS_DATA/<prefabName>.unity3d), track pieces per theme and the transition tunnel (CycleTrack
// with its spline points), obstacles, power-ups, shots, blasts, monsters and bosses with their arms.
// Geometry, plainly: a track is a straight tube along its forward axis, 5 units in radius; what
// rides or lies on it sits on the tube's floor (local y -5) of a piece turned about the axis.
using UnityEngine;

public static partial class Scenes
{
	const float TubeRadius = 5f;
	const float TrackLength = 200f;
	const float StartLength = 60f;

	static partial void RegisterRace()
	{
		EngineHost.RegisterAsset("RS_DATA/PfCycleStarter.unity3d/PfCycleStarter", () => Rider("PfCycleStarter", 20f));
		EngineHost.RegisterAsset("RS_DATA/PfCycleComet.unity3d/PfCycleComet", () => Rider("PfCycleComet", 24f));
		EngineHost.RegisterAsset("RS_DATA/PfCharRookie.unity3d/PfCharRookie", () => Character("PfCharRookie"));
		EngineHost.RegisterAsset("RS_DATA/PfCharAce.unity3d/PfCharAce", () => Character("PfCharAce"));
		string[] themes = { "Galaxy", "Ice", "Lava" };
		for (int i = 0; i < themes.Length; i++)
		{
			string name = themes[i];
			int index = i;
			EngineHost.RegisterAsset("RS_DATA/PfTrack" + name + ".unity3d/PfTrack" + name, () => ThemeTrack("PfTrack" + name, index));
			EngineHost.RegisterAsset("RS_DATA/PfMonster" + name + ".unity3d/PfMonster" + name, () => Monster("PfMonster" + name, CycleMonsterType.MINI_BOSS));
			EngineHost.RegisterAsset("RS_DATA/PfBoss" + name + ".unity3d/PfBoss" + name, () => Monster("PfBoss" + name, CycleMonsterType.BIG_BOSS));
		}
		// The rider keeps its distance when it is put on the tunnel: the tunnel is longer than a track.
		EngineHost.RegisterAsset("RS_DATA/PfTrackTransition.unity3d/PfTrackTransition", () => Track("PfTrackTransition", TrackLength + 100f));
	}

	// ---- the race's part of the SpaceCycle scene ---------------------------------------------------

	static partial void SpaceCycleRace(CycleGameManager game)
	{
		Add<ScreenManager>("ScreenManager");
		Ui<UiCursorManager>("UiCursorManager", false);

		// Intro: the camera flies in along its own spline, then rides behind the cycle.
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 2, -20);
		SplineControl camSpline = cam.AddComponent<SplineControl>();
		camSpline._SplinePoints = new Vector3[] { Vector3.zero, new Vector3(0, 1, 12) };
		CycleIntro intro = game.GetComponent<CycleIntro>();
		intro._Camera = cam.transform;
		intro._Speed = 10;
		intro._CameraAttachSplinePos = 6;

		// The HUD.
		UiCycleHUD hud = Ui<UiCycleHUD>("UiCycleHUD", true,
			Anim("AniLoading", "Loading...", 1),
			Anim("AniCountDown", "3 2 1 Go!", 3),
			Text("AniGameOver", "Game Over", false),
			Item("AniScGoalAreaBkg", false),
			Group("ScoreGroup", Text("TxtScore", "0")),
			Group("LivesGroup", Text("TxtLives", "")),
			// A button: the tutorial flashes it (flash items are buttons).
			new UiItemInfo { _Name = "HealthGroup", _Type = UiItemType.BUTTON, _Visible = true, _Children = new UiItemInfo[] {
				Text("HealthBkg", "Health"), Text("TxtHealth", "") } },
			Group("TimerGroup", Text("TxtTimer", "")),
			Group("QuestionGroup", Text("TxtQuestion", ""), Text("ImageQuestion", ""), Text("AnswerHighlight", "Right answer", false)),
			Item("BtnNumQuestsAnswered", false, false, Text("TxtQuestion", "")),
			Item("AniScScoreMultiplierBkg", false, false,
				new UiItemInfo { _Name = "AniMultiplierBrain", _Type = UiItemType.ANIM2D, _Text = "x",
					_AnimInfo = new UiAnimInfo[] { AnimInfo("Still", 1), AnimInfo("Flash", 2), AnimInfo("Highlight", 1) } },
				Item("AniMultiplierMeterBar")),
			new UiItemInfo { _Name = "AniPointsMultiplier", _Type = UiItemType.ANIM2D, _Visible = false,
				_AnimInfo = new UiAnimInfo[] { AnimInfo("Play", 2) } },
			Text("AniScoreMultiplier2", "Points x2", false),
			Text("AniScoreMultiplier3", "Points x3", false),
			Text("AniScoreMultiplier4", "Points x4", false),
			Text("AniScoreMultiplier5", "Points x5", false),
			Item("AniScBlastsBkg", true, false, Text("AniScBlasts01", "Blast"), Text("AniScBlasts02", "Blast"), Text("AniScBlasts03", "Blast")),
			Item("BtnBlasts", true, false, Text("AniReloadingBar", "Blast: UpArrow")),
			Text("BtnBlastsDisabled", "No blasts", false),
			Button("BtnShoot", "Fire: Space"),
			Text("AniScRapidFireInfo", "Rapid fire! Dodge the boss's shots and blast back!", false),
			Text("AniScHelpScreen", "", false, true),
			Item("ChallengeGroup", false, false, Text("ChallengePoints", "")),
			Button("BtnSkip", "Skip", false),
			new UiItemInfo { _Name = "BtnScPause", _Type = UiItemType.BUTTON, _Text = "Pause", _Visible = false, _Position = new Vector2(960, 10) });
		hud._EventObject = game.gameObject;
		hud._SlideDuration = 0.3f;
		hud._ScreenHorRes = 1024;
		hud._ScreenVerRes = 768;
		hud._MultiplierColorRange = new Color[] { new Color(1, 0, 0, 1), new Color(1, 1, 0, 1), new Color(0, 1, 0, 1) };
		hud._StarBurstParticle = Asset("PfStarBurst", () => { GameObject go = Effect("PfStarBurst"); go.AddComponent<UiEmitter>(); return go; });
		game._HUDObject = hud.gameObject;
		game._InitHealthNum = 100;
		game._Lives = 3;
		game._InitBlasts = 3;
		game._GameModuleName = "BlasterCycle";
		game._GameModuleID = 1;

		UiPauseDB pause = Ui<UiPauseDB>("UiPauseDB", false,
			Button("ContinueBtn", "Continue"),
			Button("HelpBtn", "Help"),
			Button("StoreBtn", "Store (hold)"),
			Button("QuitBtn", "Quit"));
		pause._UiCycleHUD = hud;
		hud._UiPauseDB = pause;
		UiHelp help = Ui<UiHelp>("UiHelp", false,
			Text("TxtHelp", "Steer with the arrow keys, fire with Space, blast with UpArrow. When a monster comes, tap the arm with the right answer."),
			Button("BtnClose", "Close"));
		help._UiCycleHUD = hud;
		hud._UiHelp = help;

		UiInGameDB inGame = Ui<UiInGameDB>("UiInGameDB", false,
			Button("BtnYes", "Yes"),
			Button("BtnNo", "No"));
		inGame._PauseDB = pause;
		CycleBackButton back = game._LessonMenu.GetComponent<CycleBackButton>();
		if (back != null)
		{
			back._UiHUD = hud;
			back._InGameDB = inGame;
		}

		UiTutorialDB tutorialDB = Ui<UiTutorialDB>("UiTutorialDB", false,
			Text("TxtMessage", ""),
			Button("BtnOK", "OK"));
		tutorialDB._UiCycleHUD = hud;
		game._UiTutorialDB = tutorialDB;
		game._TutorialStages = new CycleTutorialStage[] {
			Stage("Welcome, Cadet! Your cycle rides by itself. Steer with the arrow keys to dodge the rocks.", 80, null, 0),
			Stage("Press Space to fire at the rocks ahead. Each one you blast scores points.", 80, "BtnShoot", 1),
			Stage("Health packs restore your shield: ride into them.", 80, "HealthGroup", 2),
			Stage("Well done! You are ready to ride.", 0, null, 3) };

		UiEndMonsterDB endMonster = Ui<UiEndMonsterDB>("UiEndMonsterDB", false,
			Text("TxtTitle", ""),
			Text("TxtBlasts", ""),
			Text("TxtCorrectAns", ""),
			Text("TxtBonusPoints", ""));
		endMonster._VisibleTime = 3;
		game._UiEndMonsterDB = endMonster;
		game._ContentRewardSettings = new CycleContentRewardSettings[] {
			new CycleContentRewardSettings { _Title = "Super!", _NumCorrect = 8, _BlastsEarned = 2, _BonusPoints = 200 },
			new CycleContentRewardSettings { _Title = "Great!", _NumCorrect = 4, _BlastsEarned = 1, _BonusPoints = 100 },
			new CycleContentRewardSettings { _Title = "Good try!", _NumCorrect = 0, _BlastsEarned = 0, _BonusPoints = 0 } };

		UiUnlocked unlocked = Ui<UiUnlocked>("UiUnlocked", false,
			Item("BkgGeneric", true, false, Text("TxtUnlockedTitle", "New weapon unlocked!")),
			Text("TxtWellDoneMsg", "Well done!", false),
			Item("ImgUnlockedWeapon"), Text("TxtUnlockedWeapon", ""), Text("TxtDescripUnlockedWeapon", ""),
			Item("ImgUnlockedFireShots"), Text("TxtUnlockedFireShots", ""), Text("TxtDescripUnlockedFireShots", ""),
			Unlockable("BtnUnlockable1"), Unlockable("BtnUnlockable2"), Unlockable("BtnUnlockable3"),
			Text("TxtRegisterMsg", "", false, true),
			Text("OfflineMessage", "Connect and log in to keep your rewards.", false),
			Button("BtnOK", "OK"));
		game._UiUnlocked = unlocked;
		game._BigBossEndDBPrefab = BigBossEndDB();

		UiEndGameDB endGame = Ui<UiEndGameDB>("UiEndGameDB", false,
			Text("TxtGameOver", "Game over"),
			Text("TxtScoreNum", ""),
			Text("TxtAccuracyPct", ""),
			Button("BtnOK", "OK"));
		endGame._UiCycleHUD = hud;
		game._UiEndGameDB = endGame;

		UiHighScoresOffline scores = Ui<UiHighScoresOffline>("UiHighScoresOffline", false,
			new UiItemInfo { _Name = "TxtPlayerRank", _Type = UiItemType.TEXT, _Visible = false, _Children = new UiItemInfo[] {
				Text("TxtPlayerName", ""), Text("TxtPlayerScore", ""), Text("TxtPlayerDate", "") } },
			Button("BtnOK", "OK"),
			Button("CloseBtn", "Close"));
		UiHighScoresMenuOffline scoreMenu = scores.gameObject.AddComponent<UiHighScoresMenuOffline>();
		scoreMenu._Visible = true;
		game._UiHighScoresOffline = scores;

		// The race: start track, transition tunnel, death, content tuning.
		game._TrackStart = Asset("PfTrackStart", () => Track("PfTrackStart", StartLength));
		game._TrackStartOffset = StartLength;
		game._TrackPieceOffset = TrackLength;
		game._TrackTransitionURL = "RS_DATA/PfTrackTransition.unity3d/PfTrackTransition";
		game._TrackTransitionOffset = StartLength;
		game._FirstObstacleDistance = 100;
		game._CorrectAnswerDispTime = 2;
		game._AfterBigBossDeathDelayTime = 2;
		game._CycleDeathSpinTime = 1;
		game._CycleDeathSpinSpeed = 720;
		game._CycleDeathRespawnTime = 1;
		game._CycleDeath = Asset("PfCycleDeath", () => Shot<CycleDeath>("PfCycleDeath", 30, 3, TubeRadius * 2 + 2));
		CycleContentSettings content = game._ContentSettings;
		content._MonsterDistance = 40;
		content._BigBossDistance = 40;
		content._MonstersToLevelUp = 2;
		content._CycleSpeed = 8;
		content._CycleBrakeTime = 1;
		content._CameraOffset = new Vector3(0, 2, -10);
		content._LevelUpText = "Level up!";
		content._HyperModeText = "Hyper mode!";
	}

	// ---- building blocks -----------------------------------------------------------------------------

	static UiItemInfo Group(string name, params UiItemInfo[] children)
	{
		return new UiItemInfo { _Name = name, _Visible = true, _Children = children };
	}

	static UiItemInfo Anim(string name, string text, int frames)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.ANIM2D, _Text = text, _Visible = false,
			_AnimInfo = new UiAnimInfo[] { AnimInfo(name, frames) } };
	}

	static UiAnimInfo AnimInfo(string name, int frames)
	{
		Texture[] bitmaps = new Texture[frames];
		for (int i = 0; i < frames; i++)
			bitmaps[i] = Blank(name + i);
		return new UiAnimInfo { _Name = name, _Bitmaps = bitmaps, _Length = frames };
	}

	static UiItemInfo Unlockable(string name)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.BUTTON, _Text = "", _Visible = false, _Children = new UiItemInfo[] {
			Item("IcoUnlockable"), Text("TxtBuy", "Buy") } };
	}

	// A stage's text, the distance it rides, the HUD button its text names (flashed while it shows).
	static CycleTutorialStage Stage(string text, float distance, string flashItem, int settings)
	{
		return new CycleTutorialStage { _Description = text, _Distance = distance,
			_FlashItems = flashItem == null ? new string[0] : new string[] { flashItem }, _Settings = TutorialSettings(settings) };
	}

	// A prefab the scene refers to (built as an asset: no scripts run until it is instantiated).
	static GameObject Asset(string name, System.Func<GameObject> make)
	{
		EngineHost.RegisterAsset(name, () => make());
		return (GameObject)Resources.Load(name);
	}

	static GameObject BigBossEndDB()
	{
		return Asset("PfUiBigBossEndDB", () => Ui<UiBigBossEndDB>("PfUiBigBossEndDB", false,
			Text("TxtMessage1", ""), Item("AniOverlay", false),
			Item("ImgUnlockedWeapon"), Text("TxtUnlockedWeapon", ""),
			Item("ImgUnlockedFireShots"), Text("TxtUnlockedFireShots", ""),
			Text("OfflineMessage", "", false),
			Button("BtnRegister", "Register", false),
			Button("BtnOK", "OK")).gameObject);
	}

	// A child object under a parent, placed locally.
	static GameObject Child(GameObject parent, string name, Vector3 localPos)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPos;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	static Animation Clips(GameObject go, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string n in names)
			anim.AddClip(new AnimationClip { name = n, length = 0.5f }, n);
		return anim;
	}

	// An effect that rises and goes after a second (explosions, points).
	static GameObject Effect(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<CyclePoints>()._LifeTime = 1f;
		return go;
	}

	static GameObject PointText()
	{
		GameObject go = Effect("PfPointText");
		go.GetComponent<CyclePoints>()._Speed = 2f;
		go.AddComponent<TextMesh>();
		return go;
	}

	// ---- riders --------------------------------------------------------------------------------------

	static Object Rider(string name, float speed)
	{
		GameObject root = new GameObject(name);
		CycleController c = root.AddComponent<CycleController>();
		root.AddComponent<ObStatus>();
		Box(root, new Vector3(0, -TubeRadius + 1, 0), new Vector3(2, 2, 3));
		GameObject cycle = Child(root, "Cycle", new Vector3(0, -TubeRadius + 1, 0));
		Clips(cycle, "Drive", "DriveLeft", "DriveRight", "TakeHit");
		Child(cycle, "GunMount", Vector3.zero);
		c._Cycle = cycle;
		c._CameraOffset = new Vector3(0, 3, -8);
		c._RotationSpeed = 900;
		c._Anims = new CycleAnims { _Idle = "Idle", _Drive = "Drive", _DriveLeft = "DriveLeft", _DriveRight = "DriveRight", _TakeHit = "TakeHit" };
		c._AvatarIdle = "Idle";
		c._PercentPartialDamage = 20;
		c._EngineParticles = new ParticleSystem[0];
		c._TakeHitParticle = Effect("PfTakeHit");
		c._CycleBonePathForGun = "Cycle/GunMount";
		c._NumBossDefeatsPairKey = "NumBossDefeats";
		c._WeaponNumShotsPairKey = "WeaponNumShots";
		c._WeaponFireRatePairKey = "WeaponFireRate";
		c._ActiveWeaponIDPairKey = "ActiveWeaponID";
		c._WeaponShotIDPairKey = "WeaponShotID";
		c._WeaponsData = new CycleShooting[] {
			Weapon(WEAPON_TYPE.NORMAL_SHOOTING, 1001, true, Shot<CycleProjectile>("PfShot", speed * 3, 4, 1.5f), 5, "Blaster"),
			Weapon(WEAPON_TYPE.NORMAL_SHOOTING, 1002, false, Shot<CycleProjectile>("PfShotPlasma", speed * 3, 4, 2.5f), 6, "Star Cannon"),
			Weapon(WEAPON_TYPE.NORMAL_SHOOTING, 1003, false, Shot<CycleProjectile>("PfShotIce", speed * 3, 4, 2.5f), 7, "Frost Ray"),
			Weapon(WEAPON_TYPE.NORMAL_SHOOTING, 1004, false, Shot<CycleProjectile>("PfShotFire", speed * 3, 4, 3f), 8, "Magma Gun"),
			Weapon(WEAPON_TYPE.BLAST, 2001, true, Blast(), 0.5f, "Blast") };
		c._WeaponModeUnlockData = new CycleWeaponModeUnlockData[] {
			new CycleWeaponModeUnlockData { _NumProjectiles = 1, _ProjectileSpeed = speed * 3, _ShotName = "Single shot" },
			new CycleWeaponModeUnlockData { _NumBossToDefeat = 1, _NumDiffrentBossToDefeat = 1, _NumProjectiles = 2, _ProjectileSpeed = speed * 3, _ShotName = "Double shot", _ShotDescription = "Two shots at a time." },
			new CycleWeaponModeUnlockData { _NumBossToDefeat = 3, _NumDiffrentBossToDefeat = 2, _NumProjectiles = 3, _ProjectileSpeed = speed * 3, _ShotName = "Triple shot", _ShotDescription = "Three shots at a time." } };
		return root;
	}

	static CycleShooting Weapon(WEAPON_TYPE type, int id, bool selected, GameObject projectile, float rate, string name)
	{
		return new CycleShooting { _WeaponType = type, _WeaponId = id, _IsSelected = selected, _Projectile = projectile,
			_RateOfFire = rate, _ProjectileStartOffset = new Vector3(0, 0, 2),
			_InvItemGrayedOutClickMsg = new LocaleString("Beat a boss to unlock the " + name + "."),
			_BuyInvItemFromStoreMsg = new LocaleString("Buy the " + name + " in the store.") };
	}

	// A shot flying along the track on the cycle's side of the tube.
	static GameObject Shot<T>(string name, float speed, float lifeTime, float width) where T : CycleProjectile
	{
		GameObject go = new GameObject(name);
		T p = go.AddComponent<T>();
		p._Speed = speed;
		p._LifeTime = lifeTime;
		p._PointText = Asset("PfPointText", PointText);
		Box(go, new Vector3(0, -TubeRadius + 1, 0), new Vector3(width, 2, 2));
		return go;
	}

	// A blast fills the tube and clears what it meets.
	static GameObject Blast()
	{
		GameObject go = new GameObject("PfBlast");
		CycleBlast b = go.AddComponent<CycleBlast>();
		b._Speed = 60;
		b._LifeTime = 4;
		b._PointText = Asset("PfPointText", PointText);
		Box(go, Vector3.zero, new Vector3(TubeRadius * 2 + 2, TubeRadius * 2 + 2, 4));
		return go;
	}

	static Object Character(string name)
	{
		GameObject go = new GameObject(name);
		Clips(go, "Idle");
		return go;
	}

	// ---- tracks, obstacles, power-ups ----------------------------------------------------------------

	static GameObject Track(string name, float length)
	{
		GameObject go = new GameObject(name);
		CycleTrack t = go.AddComponent<CycleTrack>();
		t._SplinePoints = new Vector3[] { Vector3.zero, new Vector3(0, 0, length) };
		Child(go, "BlasterMarker", new Vector3(0, -TubeRadius + 1, 2));
		go.AddComponent<MeshRenderer>();
		go.AddComponent<GrScrollUV>();
		return go;
	}

	static Object ThemeTrack(string name, int theme)
	{
		GameObject go = Track(name, TrackLength);
		CycleTrack t = go.GetComponent<CycleTrack>();
		t._WeaponIdToUnlock = 1002 + theme;
		t._CurThemeItemId = 100 + theme;
		t._EasySettings = Settings(CycleDifficultyMode.EASY, 20, 3);
		t._MediumSettings = Settings(CycleDifficultyMode.MEDIUM, 25, 3);
		t._HardSettings = Settings(CycleDifficultyMode.HARD, 30, 3);
		t._HyperSettings = Settings(CycleDifficultyMode.HYPER, 35, 3);
		return go;
	}

	static CycleDifficultySettings Settings(CycleDifficultyMode mode, float speed, int sets)
	{
		return new CycleDifficultySettings {
			_DifficultyMode = mode, _CycleSpeed = speed, _SetsBetweenContent = sets,
			_ObstacleDistance = new CycleMinMax { _Min = 60, _Max = 80 },
			_ObstacleCount = new CycleMinMax { _Min = 1, _Max = 2 },
			_Obstacles = mode == CycleDifficultyMode.EASY ? new GameObject[] { Rock("PfRock", 0) }
				: new GameObject[] { Rock("PfRock", 0), Rock("PfRockLeft", -90), Rock("PfRockRight", 90), HealthPack() },
			_ShieldChance = 0, _ShieldCount = new CycleMinMax(), _Shields = new GameObject[0],
			_Color1 = Color.white, _Color2 = new Color(0, 1, 1, 1) };
	}

	// The tutorial stages: rocks in the cycle's lane, then rocks and health packs.
	static CycleDifficultySettings TutorialSettings(int stage)
	{
		CycleDifficultySettings s = Settings(CycleDifficultyMode.EASY, 20, 100);
		s._ObstacleCount = new CycleMinMax { _Min = 1, _Max = 1 };
		s._Obstacles = stage < 2 ? new GameObject[] { Rock("PfRock", 0) } : new GameObject[] { HealthPack(), Rock("PfRock", 0) };
		return s;
	}

	// An obstacle root, one piece turned `angle` degrees about the track axis, and its collider on
	// the tube's floor.
	static GameObject Obstacle<T>(string name, float angle, out GameObject hit) where T : CycleBaseObstacle
	{
		GameObject root = new GameObject(name);
		T o = root.AddComponent<T>();
		GameObject piece = Child(root, "Piece", Vector3.zero);
		piece.transform.localRotation = Quaternion.Euler(0, 0, angle);
		hit = Child(piece, "Hit", new Vector3(0, -TubeRadius + 1, 0));
		Box(hit, Vector3.zero, new Vector3(3, 3, 3));
		o._Obstacles = new Transform[] { piece.transform };
		o._Length = 10;
		return root;
	}

	static GameObject Rock(string name, float angle)
	{
		return Asset(name, () => MakeRock(name, angle));
	}

	static GameObject MakeRock(string name, float angle)
	{
		GameObject hit;
		GameObject root = Obstacle<CycleObstacle>(name, angle, out hit);
		CycleObstacle o = root.GetComponent<CycleObstacle>();
		o._HitPoints = 1;
		o._Points = 10;
		o._FullDamage = 40;
		o._PartialDamage = 25;
		return root;
	}

	static GameObject HealthPack()
	{
		return Asset("PfHealthPack", MakeHealthPack);
	}

	static GameObject MakeHealthPack()
	{
		GameObject hit;
		GameObject root = Obstacle<CyclePowerUp>("PfHealthPack", 0, out hit);
		root.GetComponent<CyclePowerUp>()._Health = 20;
		return root;
	}

	// ---- monsters and bosses -------------------------------------------------------------------------

	// Four arms (TargetL1, TargetL2, TargetR1, TargetR2) each holding an answer at its tip; a boss also
	// fires back and goes through its actions: math, rapid fire, math, rapid fire, escape.
	static Object Monster(string name, CycleMonsterType type)
	{
		GameObject root = new GameObject(name);
		CycleMonster m = root.AddComponent<CycleMonster>();
		Clips(root);
		Box(root, Vector3.zero, new Vector3(4, 4, 4));
		m._Type = type;
		m._Eye = Child(root, "Eye", new Vector3(0, 1, 0)).transform;
		string[] arms = { "TargetL1", "TargetL2", "TargetR1", "TargetR2" };
		m._Arms = new CycleMonsterArm[arms.Length];
		for (int i = 0; i < arms.Length; i++)
		{
			GameObject arm = Child(root, arms[i], new Vector3(i < 2 ? -2 - i : 2 + i - 2, 0, 0));
			Clips(arm, "Idle", "BlownOff", "Grow");
			arm.GetComponent<Animation>()["Idle"].wrapMode = WrapMode.Loop;
			Child(arm, "Arm01_J", Vector3.zero);
			m._Arms[i] = new CycleMonsterArm { _Arm = arm, _Collider = Box(arm, Vector3.zero, Vector3.one), _ArmTransformPath = "Arm01_J" };
		}
		GameObject answer = new GameObject("AnswerText");
		answer.AddComponent<TextMesh>();
		answer.AddComponent<MeshRenderer>();
		m._AnswerText = answer;
		m._AnswerScale = Vector3.one;
		GameObject image = new GameObject("AnswerImage");
		image.AddComponent<MeshRenderer>();
		m._AnswerImage = image;
		m._CorrectExplosionParticle = Effect("PfCorrectExplosion");
		m._IncorrectExplosionParticle = Effect("PfIncorrectExplosion");
		m._PointText = Asset("PfPointText", PointText);
		m._AttackInterval = new CycleMinMax { _Min = 3, _Max = 5 };
		m._NumShotsPerFire = new CycleMinMax { _Min = 1, _Max = 2 };
		GameObject bullet = new GameObject("PfMonsterShot");
		bullet.AddComponent<CycleMonsterProjectile>()._LifeTime = 3;
		Box(bullet, new Vector3(0, -TubeRadius + 1, 0), Vector3.one);
		m._ShootingData = new CycleShooting { _Projectile = bullet };
		m._ActionSequense = type == CycleMonsterType.MINI_BOSS ? new CycleMonsterActionData[0] : new CycleMonsterActionData[] {
			new CycleMonsterActionData { _Action = CycleMonsterActions.MATH, _TimeDuration = 30 },
			new CycleMonsterActionData { _Action = CycleMonsterActions.RAPID_FIRE, _TimeDuration = 10 },
			new CycleMonsterActionData { _Action = CycleMonsterActions.MATH, _TimeDuration = 30 },
			new CycleMonsterActionData { _Action = CycleMonsterActions.RAPID_FIRE, _TimeDuration = 10 },
			new CycleMonsterActionData { _Action = CycleMonsterActions.ESCAPE, _TimeDuration = 5 } };
		return root;
	}
}
