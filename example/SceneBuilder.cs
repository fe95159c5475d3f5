/*
 * Builds, in code, either the full game scene or a small test scene, and returns a HostScene
 * holding the objects the host keeps. BuildGame first creates an inactive root. It then creates
 * the board with its colliders, the inactive prefabs outside that root, blank named art, a canvas
 * of screens and popups in sibling order, and every manager object. Only after all of these exist
 * does it fill each manager's fields and add the button listeners, because each handler is bound
 * to a manager instance that must already exist. Every helper creates its object through Obj, so a
 * null parent always gives an inactive root and any other parent gives a child; both builders end
 * by activating the root, which switches the whole tree on at once.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using XiangQi;

namespace Host
{
	/// <summary>
	/// What the host keeps of the scene it built: the roots it searches for buttons, texts and
	/// images, the board for the grid, and the modal background that blocks the screens under a popup.
	/// </summary>
	public class HostScene
	{
		/// <summary>
		/// Made inactive by Obj because it has no parent; the builders activate it only as their
		/// last step, so every object under it comes alive together.
		/// </summary>
		public GameObject root;
		public GameObject canvas;
		/// <summary>
		/// Made on the canvas after the two screens and before the popups, so in sibling order it
		/// sits between the screens and every popup.
		/// </summary>
		public GameObject popupBg;
		public GameObject boardParent;
		/// <summary>
		/// The board's renderer; BuildGame later sets its material's main texture to board0, the
		/// first of AssetsManager's three blank board textures.
		/// </summary>
		public MeshRenderer gameBoard;
	}

	/// <summary>
	/// Builds in code what a Unity scene would hold: every manager with its inspector values,
	/// every screen and button wired to its handler, blank art named by its field. Everything is
	/// made under an inactive root and activated at the end, since inspector values are set before
	/// Awake in Unity. Prefabs are inactive objects outside that root.
	/// </summary>
	public static class SceneBuilder
	{
		/// <summary>
		/// Parallel to pieceLetters: the ChessPiece field at index i takes the sprite named by the
		/// letter at index i, so Horse at index 3 takes N.
		/// </summary>
		static readonly string[] pieceFields = { "King", "Advisor", "Elephant", "Horse", "Chariot", "Cannon", "Soldier" };
		/// <summary>
		/// Upper case names the red pieces and lower case the black ones; this string must keep the
		/// same length and order as pieceFields.
		/// </summary>
		static readonly string pieceLetters = "KABNRCP";

		/// <summary>
		/// serverAddress, serverPort and player are the only caller inputs; they reach
		/// OnlineGameManager as serverAddress, serverPort and testExtendId, and every other value
		/// is fixed here.
		/// </summary>
		public static HostScene BuildGame(string serverAddress, int serverPort, string player)
		{
			HostScene s = new HostScene();
			s.root = Obj("Scene", null);
			GameObject managers = Obj("Managers", s.root);

			// Board: boardParent at the origin, gridsRoot 8 x 9, trays 6 x 1 at (0,6) and (0,-5).
			GameObject boardGameObj = Obj("BoardGameObj", s.root, false);
			s.gameBoard = boardGameObj.AddComponent<MeshRenderer>();
			s.gameBoard.material = new Material(Shader.Find("Unlit/Texture"));
			s.boardParent = Obj("boardParent", boardGameObj);
			GameObject gridsRoot = Obj("gridsRoot", s.boardParent);
			// boardGameObj was made inactive, and EngineHost.HitTest skips any object that is not
			// activeInHierarchy, so these three colliders cannot be hit until BoardGameObj is
			// switched on.
			gridsRoot.AddComponent<BoxCollider2D>().size = new Vector2(8, 9);
			GameObject topPieces = Obj("topPieces", s.boardParent);
			topPieces.transform.localPosition = new Vector3(0, 6, 0);
			topPieces.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
			GameObject bottomPieces = Obj("bottomPieces", s.boardParent);
			bottomPieces.transform.localPosition = new Vector3(0, -5, 0);
			bottomPieces.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);

			// Prefabs: inactive, outside the scene root.
			GameObject prefabPiece = Prefab("prefabPiece", null, -1f, true);
			// The z values stack the prefabs: prefabMove at -2, prefabSelect at -1.5, prefabPiece
			// at -1 and prefabLastMove at -0.5. Only the move and piece prefabs get colliders, and
			// HitTest picks the collider with the smallest z, so when two objects at these depths
			// overlap, the move marker at -2 wins over the piece at -1.
			prefabPiece.AddComponent<PieceTouch>();
			GameObject prefabMove = Prefab("prefabMove", "move", -2f, true);
			prefabMove.AddComponent<MoveTouch>();
			GameObject prefabSelect = Prefab("prefabSelect", "select", -1.5f, false);
			GameObject prefabLastMove = Prefab("prefabLastMove", "lastMove", -0.5f, false);

			// Art.
			AssetsManager.ChessSet[] sets = new AssetsManager.ChessSet[3];
			for (int i = 0; i < sets.Length; i++) {
				sets[i] = new AssetsManager.ChessSet();
				// Set 0's pieces are named by their letter alone, set i's by the letter and i.
				sets[i].red = Pieces(false, i == 0 ? "" : i.ToString());
				// Black uses lower-case letters, so in set 2 the black horse's sprite is n2 and
				// the red one's is N2; set 0 gives plain N and n.
				sets[i].black = Pieces(true, i == 0 ? "" : i.ToString());
			}
			// Six blank sprites named avatar0 to avatar5.
			Sprite[] avatars = Sprites("avatar", 6);

			// Canvas: screens first, then the popup background, then the popups above it.
			s.canvas = Obj("Canvas", s.root);
			GameObject home = Obj("HomeObj", s.canvas);
			GameObject inGame = Obj("InGameObj", s.canvas, false);
			s.popupBg = Obj("PopupBg", s.canvas, false);
			GameObject popupYesNo = Obj("PopupYesNoObj", s.canvas, false);
			GameObject popupSetting = Obj("PopupSettingObj", s.canvas, false);
			// The list's controller stays active (its Start opens the puzzle database before the
			// puzzles load, and its coroutines run while the list is hidden); the popup is its child.
			GameObject puzzleList = Obj("PuzzleScrollController", s.canvas);
			// The popup is inactive on its own; PuzzleScrollController is added to its parent
			// further down, once UIManager exists to receive it.
			GameObject popupPuzzleList = Obj("PopupPuzzleList", puzzleList, false);
			GameObject popupCustomMode = Obj("PopupCustomMode", s.canvas, false);
			GameObject popupChooseSide = Obj("PopupChooseSide", s.canvas, false);
			GameObject popupAccount = Obj("PopupAccount", s.canvas, false);
			GameObject popupAccountInfo = Obj("PopupAccountInfo", s.canvas, false);

			// Managers.
			GameObject gmObj = Obj("GameManager", managers);
			// GameManager and SystemController share one object; every other manager gets its own
			// object under Managers.
			GameManager gm = gmObj.AddComponent<GameManager>();
			gmObj.AddComponent<SystemController>();
			SettingManager setting = Obj("SettingManager", managers).AddComponent<SettingManager>();
			UIManager ui = Obj("UIManager", managers).AddComponent<UIManager>();
			SoundManager sound = Obj("SoundManager", managers).AddComponent<SoundManager>();
			AssetsManager assets = Obj("AssetsManager", managers).AddComponent<AssetsManager>();
			CustomPvpManager custom = Obj("CustomPvpManager", managers).AddComponent<CustomPvpManager>();
			PuzzleManager puzzle = Obj("PuzzleManager", managers).AddComponent<PuzzleManager>();
			PhotonGameManager photon = Obj("PhotonGameManager", managers).AddComponent<PhotonGameManager>();
			OnlineGameManager online = Obj("OnlineGameManager", managers).AddComponent<OnlineGameManager>();
			AccountManager account = Obj("AccountManager", managers).AddComponent<AccountManager>();
			FacebookManager facebook = Obj("FacebookManager", managers).AddComponent<FacebookManager>();
			Obj("OnineDataManager", managers).AddComponent<OnineDataManager>();
			Obj("ServicesManager", managers).AddComponent<ServicesManager>();
			Obj("QuitOnEscape", managers).AddComponent<QuitOnEscape>();
			Obj("HandleNative", managers).AddComponent<HandleNative>();
			Obj("UnityAdsHelper", managers).AddComponent<UnityAdsHelper>();

			// SoundManager: two sources, every clip named by its field.
			sound.audioMusic = sound.gameObject.AddComponent<AudioSource>();
			// Both AudioSources sit on the same object: the first one added becomes audioMusic and
			// the second becomes audioSound.
			sound.audioSound = sound.gameObject.AddComponent<AudioSource>();
			sound.sounds = new SoundManager.SoundFiles();
			// Reflection fills every public AudioClip field of SoundFiles, so a clip field added
			// there is covered without a change here; fields of any other type keep their
			// defaults.
			foreach (FieldInfo f in typeof(SoundManager.SoundFiles).GetFields()) {
				if (f.FieldType == typeof(AudioClip)) {
					// Each clip holds 44100 samples on one channel at 44100 Hz, which is one
					// second, is not streamed, and carries its field's name.
					f.SetValue(sound.sounds, AudioClip.Create(f.Name, 44100, 1, 44100, false));
				}
			}

			// AssetsManager.
			assets.chessSet = sets;
			assets.red = sets[0].red;
			assets.black = sets[0].black;
			assets.gameBoard = s.gameBoard;
			// Three 1 x 1 textures named board0 to board2, matching the three chess sets; the
			// board material starts on board0.
			assets.boards = new Texture[3];
			for (int i = 0; i < assets.boards.Length; i++) {
				Texture2D t = new Texture2D(1, 1);
				t.name = "board" + i;
				assets.boards[i] = t;
			}
			s.gameBoard.material.mainTexture = assets.boards[0];
			assets.avatars = avatars;

			custom.topPieces = topPieces;
			custom.bottomPieces = bottomPieces;

			online.serverAddress = serverAddress;
			online.serverPort = serverPort;
			online.testExtendId = player;

			// GameManager.
			gm.boardParent = s.boardParent;
			gm.gridsRoot = gridsRoot;
			gm.prefabPiece = prefabPiece;
			gm.prefabMove = prefabMove;
			gm.prefabSelect = prefabSelect;
			gm.prefabLastMove = prefabLastMove;
			gm.isPlayPuzzle = true;
			// Five AI levels: the level at index i searches to depth i + 1 with base time
			// baseTimes[i], so index 2 gets depth 3 and 800.
			int[] baseTimes = { 300, 500, 800, 1200, 1500 };
			gm.levelsAI = new AILevel[baseTimes.Length];
			for (int i = 0; i < baseTimes.Length; i++) {
				gm.levelsAI[i] = new AILevel();
				gm.levelsAI[i].limitDepth = i + 1;
				gm.levelsAI[i].baseTime = baseTimes[i];
			}
			// easyAI takes the first level (depth 1, base time 300) and hardAI the last (depth 5,
			// base time 1500).
			gm.easyAI = gm.levelsAI[0];
			gm.hardAI = gm.levelsAI[gm.levelsAI.Length - 1];

			// Home screen.
			ui.HomeObj = home;
			Btn("PlayPvP", home, ui.PlayPvP);
			Btn("PlayPvC", home, ui.PlayPvC);
			Btn("PlayCvP", home, ui.PlayCvP);
			Btn("PlayCustomPvP", home, ui.PlayCustomPvP);
			Btn("PlayPuzzle", home, ui.PlayPuzzle);
			Btn("PlayOnlinePvP", home, ui.PlayOnlinePvP);
			// Uses the same handler as the in-game Setting button below; both buttons are named
			// Setting but sit under different parents.
			Btn("Setting", home, ui.ShowPopupSetting);
			Btn("Account", home, ui.ShowPopupAccount);
			Btn("AccountInfo", home, ui.ShowPopupAccountInfo);
			Btn("RateUs", home, ui.RateUs);
			Btn("OpenFanpage", home, ui.OpenFanpage);
			Btn("MoreGames", home, ui.MoreGames);
			account.txtHomeGold = Txt("txtHomeGold", home);

			// In-game screen.
			ui.InGameObj = inGame;
			ui.BoardGameObj = boardGameObj;
			ui.CustomPvCObj = Obj("CustomPvCObj", inGame, false);
			gm.txtTimeWhite = Txt("txtTimeWhite", inGame);
			gm.txtTimeBlack = Txt("txtTimeBlack", inGame);
			gm.imageTimeWhite = Img("imageTimeWhite", inGame, Art("imageTimeWhite"));
			gm.imageTimeBlack = Img("imageTimeBlack", inGame, Art("imageTimeBlack"));
			gm.iconKingWhite = Img("iconKingWhite", inGame, null);
			gm.iconKingBlack = Img("iconKingBlack", inGame, null);
			// Each lambda fixes the side, true for the white avatar and false for the black one;
			// the Image goes on the button's own object, so the picture and the click target are
			// one object.
			Button avatarWhite = Btn("AvatarWhite", inGame, () => ui.ClickAvatar(true));
			gm.avatarWhite = avatarWhite.gameObject.AddComponent<Image>();
			Button avatarBlack = Btn("AvatarBlack", inGame, () => ui.ClickAvatar(false));
			gm.avatarBlack = avatarBlack.gameObject.AddComponent<Image>();
			// InGameButtons is filled field by field and handed to UIManager only once it is
			// complete.
			UIManager.InGameButtons b = new UIManager.InGameButtons();
			b.StartGame = Btn("StartGame", inGame, ui.StartGame);
			b.Undo = Btn("Undo", inGame, ui.Undo);
			b.QuitGame = Btn("QuitGame", inGame, ui.ShowPopupEscapeGame);
			b.Setting = Btn("Setting", inGame, ui.ShowPopupSetting);
			// UndoPvP here and PuzzleUndo below call the same ui.Undo as the Undo button; they are
			// separate button objects with one handler.
			b.UndoPvP = Btn("UndoPvP", inGame, ui.Undo);
			b.DrawGamePvP = Btn("DrawGamePvP", inGame, ui.ShowPopupConfirmDrawGame);
			b.CustomPlay = Btn("CustomPlay", inGame, ui.ShowPopupCustomMode);
			b.CustomDelete = Btn("CustomDelete", inGame, ui.CustomDelete);
			b.CustomShare = Btn("CustomShare", inGame, ui.CustomShare);
			// The puzzle panel: its own button opens the list; prev, next, name and number input inside.
			b.PuzzleSelect = Btn("PuzzleSelect", inGame, ui.ClickShowPuzzleList).gameObject;
			puzzle.BtnPrev = Btn("BtnPrev", b.PuzzleSelect, puzzle.OnBtnPrev);
			puzzle.BtnNext = Btn("BtnNext", b.PuzzleSelect, puzzle.OnBtnNext);
			puzzle.puzzleName = Txt("puzzleName", b.PuzzleSelect);
			// onEndEdit passes the typed text as a string, so OnEndInputPuzzle receives the number
			// as text and not as an int.
			InputField input = Obj("PuzzleNumber", b.PuzzleSelect).AddComponent<InputField>();
			input.onEndEdit.AddListener(puzzle.OnEndInputPuzzle);
			b.PuzzleAuto = Btn("PuzzleAuto", inGame, ui.PlayPuzzleAuto);
			b.PuzzleUndo = Btn("PuzzleUndo", inGame, ui.Undo);
			b.PuzzleShare = Btn("PuzzleShare", inGame, ui.PuzzleShare);
			ui.inGameButtons = b;
			photon.btnStartMatching = Btn("btnStartMatching", inGame, photon.StartOnlineMatching).gameObject;
			photon.btnStopMatching = Btn("btnStopMatching", inGame, photon.StopOnlineMatching).gameObject;
			// Both matching buttons are created active and then switched off, so each stays hidden
			// even after the in-game screen itself is shown.
			photon.btnStartMatching.SetActive(false);
			photon.btnStopMatching.SetActive(false);

			// Popups.
			ui.PopupBgObj = s.popupBg;
			ui.PopupYesNoObj = popupYesNo;
			PopupUI yesNo = popupYesNo.AddComponent<PopupUI>();
			yesNo.txtQuestion = Txt("txtQuestion", popupYesNo);
			// Txt is called on the button's object, so each label is a child of its own button.
			yesNo.txtButton1 = Txt("txtButton1", Btn("Button1", popupYesNo, yesNo.OnClickButton1).gameObject);
			yesNo.txtButton2 = Txt("txtButton2", Btn("Button2", popupYesNo, yesNo.OnClickButton2).gameObject);
			Btn("Close", popupYesNo, yesNo.Close);

			ui.PopupSettingObj = popupSetting;
			// Toggle builds the on and off buttons as children of the toggle, wired to its
			// OnPressOn and OnPressOff.
			setting.toggleMusic = Toggle("toggleMusic", "MusicOn", "MusicOff", popupSetting);
			setting.toggleSound = Toggle("toggleSound", "SoundOn", "SoundOff", popupSetting);
			setting.txtLevelAI = Txt("txtLevelAI", Btn("LevelAI", popupSetting, setting.OnLevelAIPress).gameObject);
			Button piece = Btn("Piece", popupSetting, setting.OnPiecePress);
			setting.imgPiece = piece.gameObject.AddComponent<Image>();
			Button board = Btn("Board", popupSetting, setting.OnBoardPress);
			setting.imgBoard = board.gameObject.AddComponent<Image>();
			Button avatar = Btn("Avatar", popupSetting, setting.OnAvatarPress);
			setting.imgAvatar = avatar.gameObject.AddComponent<Image>();
			// One preview sprite per chess set and one per board texture, so the counts follow
			// sets.Length and boards.Length, 3 each, named pieces0 to pieces2 and boards0 to
			// boards2.
			setting.pieces = Sprites("pieces", sets.Length);
			setting.boards = Sprites("boards", assets.boards.Length);
			Btn("Close", popupSetting, ui.CloseCurrentPopup);

			ui.PopupPuzzleList = popupPuzzleList;
			PuzzleScrollController scroll = puzzleList.AddComponent<PuzzleScrollController>();
			ui.puzzleScroller = scroll;
			scroll.txtListHeader = Txt("txtListHeader", popupPuzzleList);
			scroll.puzzleScroller = Obj("Scroller", popupPuzzleList).AddComponent<EnhancedScroller>();
			// The cell prefab is an inactive root of its own, outside the scene root like the
			// board prefabs.
			scroll.puzzleCellViewPrefab = CellPrefab();
			Btn("GroupPrev", popupPuzzleList, scroll.SetPuzzleGroupPrev);
			Btn("GroupNext", popupPuzzleList, scroll.SetPuzzleGroupNext);
			Btn("Close", popupPuzzleList, ui.CloseCurrentPopup);

			ui.PopupCustomMode = popupCustomMode;
			Btn("CustomPlay", popupCustomMode, ui.CustomPlay);
			Btn("CustomPlayPvC", popupCustomMode, ui.CustomPlayPvC);
			Btn("Close", popupCustomMode, ui.CloseCurrentPopup);

			ui.PopupChooseSide = popupChooseSide;
			Btn("StartGamePvC", popupChooseSide, ui.StartGamePvC);
			Btn("StartGameCvP", popupChooseSide, ui.StartGameCvP);
			Btn("Close", popupChooseSide, ui.CloseCurrentPopup);

			ui.PopupAccount = popupAccount;
			account.txtPopupGold = Txt("txtPopupGold", popupAccount);
			// Three offers per payment kind, 0 to 2. choice copies i because a for loop shares one
			// i across iterations; without the copy, every lambda would read i after the loop,
			// which is 3.
			for (int i = 0; i < 3; i++) {
				int choice = i;
				Btn("ClickBuySMS" + i, popupAccount, () => account.ClickBuySMS(choice));
				Btn("ClickBuyCard" + i, popupAccount, () => account.ClickBuyCard(choice));
				Btn("ClickBuyVisaIAP" + i, popupAccount, () => account.ClickBuyVisaIAP(choice));
			}
			account.btnWatchAds = Btn("ClickViewAdsForGold", popupAccount, account.ClickViewAdsForGold);
			account.btnShareFB = Btn("ClickShareFbForGold", popupAccount, account.ClickShareFbForGold);
			Btn("ClickRestorePurchase", popupAccount, account.ClickRestorePurchase);
			Btn("OpenGuideBuyInApp", popupAccount, account.OpenGuideBuyInApp);
			Btn("Close", popupAccount, ui.CloseCurrentPopup);

			ui.PopupAccountInfo = popupAccountInfo;
			account.imgAvatar = Img("imgAvatar", popupAccountInfo, null);
			account.txtUserName = Txt("txtUserName", popupAccountInfo);
			account.txtGoldInfo = Txt("txtGoldInfo", popupAccountInfo);
			account.txtNumWin = Txt("txtNumWin", popupAccountInfo);
			account.txtNumLose = Txt("txtNumLose", popupAccountInfo);
			account.txtWinRate = Txt("txtWinRate", popupAccountInfo);
			facebook.accInfoSuggestLoginFb = Txt("accInfoSuggestLoginFb", popupAccountInfo);
			facebook.accInfoFbLogin = Btn("CallFBLogin", popupAccountInfo, facebook.CallFBLogin).gameObject;
			Btn("Close", popupAccountInfo, ui.CloseCurrentPopup);

			// Only now does every object made under the root become active in hierarchy, after all
			// the fields and listeners above are in place; objects made with active false stay
			// hidden.
			s.root.SetActive(true);
			return s;
		}

		/// <summary>The test screens: TestCipher with its keys, TestCMS with its log and buttons.</summary>
		public static HostScene BuildTest()
		{
			// Follows the same pattern as BuildGame: everything is made under the inactive root,
			// its fields are set, and the root is activated last.
			HostScene s = new HostScene();
			s.root = Obj("Scene", null);
			TestCipher cipher = Obj("TestCipher", s.root).AddComponent<TestCipher>();
			cipher.keys = new int[] { 7, 3, 11, 5, 2 };
			s.canvas = Obj("Canvas", s.root);
			TestCMS cms = Obj("TestCMS", s.canvas).AddComponent<TestCMS>();
			// The log text and the five buttons are all children of TestCMS's own object.
			cms.log = Txt("log", cms.gameObject);
			Btn("ButtonShowBannerAds", cms.gameObject, cms.ButtonShowBannerAds);
			Btn("ButtonHideBannerAds", cms.gameObject, cms.ButtonHideBannerAds);
			Btn("ButtonShowAdsFull", cms.gameObject, cms.ButtonShowAdsFull);
			Btn("ButtonSendMessageKH", cms.gameObject, cms.ButtonSendMessageKH);
			Btn("ButtonSendMessageXU", cms.gameObject, cms.ButtonSendMessageXU);
			s.root.SetActive(true);
			return s;
		}

		/// <summary>A new object under parent (or an inactive root when parent is null).</summary>
		static GameObject Obj(string name, GameObject parent, bool active = true)
		{
			// A root is always made inactive, so nothing built under it runs until it is
			// activated. A child gets the state it asks for, but that state counts only once all
			// of its parents are active.
			GameObject go = new GameObject(name);
			if (parent == null) {
				go.SetActive(false);
			}
			else {
				// Parenting comes before SetActive, so the child's state is applied while it
				// already sits under its parent.
				go.transform.SetParent(parent.transform);
				go.SetActive(active);
			}
			return go;
		}

		/// <summary>
		/// Wraps onClick in a lambda because onClick.AddListener takes a UnityAction, and an Action
		/// does not convert to one.
		/// </summary>
		static Button Btn(string name, GameObject parent, Action onClick)
		{
			Button button = Obj(name, parent).AddComponent<Button>();
			button.onClick.AddListener(() => onClick());
			return button;
		}

		static Text Txt(string name, GameObject parent)
		{
			Text text = Obj(name, parent).AddComponent<Text>();
			text.text = string.Empty;
			return text;
		}

		static Image Img(string name, GameObject parent, Sprite sprite)
		{
			Image image = Obj(name, parent).AddComponent<Image>();
			// A null sprite is allowed; the king icons and the account avatar image are made this
			// way.
			image.sprite = sprite;
			return image;
		}

		static CustomToggle Toggle(string name, string on, string off, GameObject parent)
		{
			CustomToggle toggle = Obj(name, parent).AddComponent<CustomToggle>();
			toggle.objOn = Btn(on, toggle.gameObject, toggle.OnPressOn).gameObject;
			toggle.objOff = Btn(off, toggle.gameObject, toggle.OnPressOff).gameObject;
			return toggle;
		}

		/// <summary>A prefab of the board: sprite renderer, the given z, a collider if touched.</summary>
		static GameObject Prefab(string name, string sprite, float z, bool collider)
		{
			// The prefab is an inactive root kept out of the scene root, so activating the scene
			// never activates it.
			GameObject go = Obj(name, null);
			go.transform.position = new Vector3(0, 0, z);
			// A null sprite name leaves the renderer without a sprite, as with prefabPiece.
			go.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : Art(sprite);
			if (collider) {
				go.AddComponent<BoxCollider2D>();
			}
			return go;
		}

		/// <summary>The puzzle list's cell: its name text, and a button calling the cell's own OnClick.</summary>
		static PuzzleCellView CellPrefab()
		{
			// An inactive root like the board prefabs. cell.OnClick is a method group, which
			// converts to UnityAction directly, so unlike Btn it needs no wrapper lambda.
			GameObject go = Obj("PuzzleCell", null);
			PuzzleCellView cell = go.AddComponent<PuzzleCellView>();
			go.AddComponent<Button>().onClick.AddListener(cell.OnClick);
			cell.puzzleNameText = Txt("puzzleNameText", go);
			return cell;
		}

		static AssetsManager.ChessPiece Pieces(bool black, string set)
		{
			AssetsManager.ChessPiece p = new AssetsManager.ChessPiece();
			// Fills ChessPiece's fields by name through reflection. A name in pieceFields with no
			// matching public field makes GetField return null, and the SetValue call then throws.
			for (int i = 0; i < pieceFields.Length; i++) {
				string letter = pieceLetters[i].ToString();
				// For black in set "1", index 3 gives the field Horse the sprite named n1.
				typeof(AssetsManager.ChessPiece).GetField(pieceFields[i]).SetValue(p, Art((black ? letter.ToLower() : letter) + set));
			}
			return p;
		}

		static Sprite[] Sprites(string prefix, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++) {
				// Names run from prefix0 to prefix followed by count - 1; for example,
				// Sprites("avatar", 6) gives avatar0 to avatar5.
				sprites[i] = Art(prefix + i);
			}
			return sprites;
		}

		/// <summary>Blank art: a 1 x 1 unit sprite with its name.</summary>
		static Sprite Art(string name)
		{
			// Every call makes its own 1 x 1 texture with a centred pivot at one pixel per unit,
			// so each sprite is one world unit across.
			Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1f);
			sprite.name = name;
			return sprite;
		}
	}
}
