/*
 * Drives the home screen, the in-game board with its mode-specific buttons, and one tracked popup
 * at a time. Home entry points set GameManager.playMode and then build the in-game layout, which
 * reads that mode to pick its buttons, so the mode is always set first. Popups share the
 * curPopupObj slot shown over PopupBgObj, and the yes/no popup is reused by rewriting its texts
 * and callbacks on each show. Closing through HideCurrentPopup also calls
 * GameManager.ResumeIfNeed, while swapping through HideOldPopupIfExits leaves the game paused and
 * the background visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager> {

	/// <summary>
	/// Serializable so the set can be assigned in the inspector; HideAllInGame and the Show methods
	/// toggle these per mode, while Setting and QuitGame are only made interactable, never hidden
	/// here.
	/// </summary>
	[Serializable]
	public class InGameButtons {
		public Button StartGame;
		public Button Undo;
		public Button QuitGame;
		public Button Setting;
		public Button UndoPvP;
		public Button DrawGamePvP;
		public Button CustomPlay;
		public Button CustomDelete;
		public Button CustomShare;
		/// <summary>
		/// PuzzleSelect is a GameObject rather than a Button, so only its active state is changed.
		/// </summary>
		public GameObject PuzzleSelect;
		public Button PuzzleAuto;
		public Button PuzzleUndo;
		public Button PuzzleShare;
	}

	public GameObject HomeObj;
	public GameObject InGameObj;
	public GameObject BoardGameObj;
	public GameObject CustomPvCObj;

	public GameObject PopupBgObj;
	public GameObject PopupYesNoObj;
	public GameObject PopupSettingObj;
	public GameObject PopupPuzzleList;
	public GameObject PopupCustomMode;
	public GameObject PopupChooseSide;
	public GameObject PopupAccount;
	public GameObject PopupAccountInfo;

	/// <summary>
	/// Cached in Start and shared by every yes/no popup method, each of which rewrites its texts
	/// and callbacks.
	/// </summary>
	private PopupUI popUpYesNo;
	/// <summary>
	/// The one popup currently tracked; ShowCurrentPopup activates it, and HideCurrentPopup and
	/// HideOldPopupIfExits deactivate and clear it.
	/// </summary>
	private GameObject curPopupObj;

	public InGameButtons inGameButtons;
	public PuzzleScrollController puzzleScroller;

	private void Start() {
		// Desktop builds run in a 360x640 window; mobile builds get a 60 fps target instead.
		if (!Application.isMobilePlatform) {
			Screen.SetResolution(360, 640, false);
		}
		else {
			Application.targetFrameRate = 60;
		}

		// Cached before ShowHome, which hides all screens and opens home.
		popUpYesNo = PopupYesNoObj.GetComponent<PopupUI>();
		ShowHome();
	}

	private void OnApplicationFocus(bool hasFocus) {
		// hasFocus is not read, so this runs on both gaining and losing focus; the preloader is
		// hidden only once GameManager is ready.
		if (Singleton<GameManager>.Instance.IsReady() &&
			Singleton<ServicesManager>.Instance.nativePopup.IsShowPreloader()) {
			Singleton<ServicesManager>.Instance.nativePopup.HidePreloader();
		}
	}

	private void OnApplicationPause(bool pauseStatus) {
		
	}

	//----------Show Home-------------
	private void ShowHome() {
		// HideAll closes any popup and calls ResumeIfNeed before StopIfCould stops the game; a
		// full-screen ad is requested on each return home.
		HideAll();
		HomeObj.SetActive(true);
		Singleton<GameManager>.Instance.StopIfCould();
		Singleton<SoundManager>.Instance.PlayMusic(Singleton<SoundManager>.Instance.sounds.bgMusic, true);
		AdmobPlugin.Instance().ShowFullAd();
	}
	//----------End Show Home-------------

	//----------Show In Game-------------
	private void ShowInGame() {
		// Shared by PvP, PvC and CvP; ShowInGameStart reads playMode to choose buttons.
		HideAll();
		InGameObj.SetActive(true);
		BoardGameObj.SetActive(true);
		ShowInGameStart();
	}
	//----------End Show In Game-------------


	//---------- OnClick In Home-------------
	public void PlayOnlinePvP() {
		// Each Play entry point here ignores clicks until GameManager reports ready.
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		// Online play needs the account to pass its online check and to hold the gold a match
		// needs; otherwise nothing changes and the mode stays as it was.
		if (!Singleton<AccountManager>.Instance.CheckOnlineStatus() || !Singleton<AccountManager>.Instance.CheckGoldCanPlay()) {
			return;
		}
		Singleton<GameManager>.Instance.playMode = PlayMode.OnlinePVP;
		// The mode is set before the layout, which starts matching and resets the board.
		ShowInGameOnlinePvp();
	}

	public void PlayPvP() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		Singleton<GameManager>.Instance.playMode = PlayMode.PVP;
		ShowInGame();
	}

	public void PlayPvC() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		Singleton<GameManager>.Instance.playMode = PlayMode.PVC;
		ShowInGame();
	}

	public void PlayCvP() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		Singleton<GameManager>.Instance.playMode = PlayMode.CVP;
		ShowInGame();
	}

	public void PlayCustomPvP() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		Singleton<GameManager>.Instance.playMode = PlayMode.CustomPVP;
		ShowInGameCustomPvP();
		// A custom game starts as soon as its editing layout is built, whereas PvP, PvC and CvP
		// wait for StartGame or a side choice.
		Singleton<GameManager>.Instance.NewGameSameMode();
	}

	public void PlayPuzzle() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		Singleton<GameManager>.Instance.playMode = PlayMode.Puzzle;
		ShowInGamePuzzle();
		// Loads the last played puzzle onto the board, then opens the list so another can be
		// picked.
		Singleton<PuzzleManager>.Instance.SetLastPlayPuzzle();
		ShowPopupPuzzleList();
	}

	private void ReplayPuzzle() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		// Same as PlayPuzzle but without reopening the list; the puzzle-lose popup uses it to
		// retry.
		Singleton<GameManager>.Instance.playMode = PlayMode.Puzzle;
		ShowInGamePuzzle();
		Singleton<PuzzleManager>.Instance.SetLastPlayPuzzle();
	}

	public void PlayPuzzleById(int id) {
		// Closing the list resumes the game first, then PuzzleManager loads the chosen puzzle.
		HideCurrentPopup();
		Singleton<PuzzleManager>.Instance.SetPlayPuzzleById(id);
	}
	public void ClickAvatar(bool isWhite) {
		PlayMode curMode = Singleton<GameManager>.Instance.playMode;
		// Only these modes open account info, and only for the avatar on the side this player
		// controls; in PVC with isControlWhite true, only the white avatar responds.
		if (curMode == PlayMode.OnlinePVP || curMode == PlayMode.PVC || curMode == PlayMode.CVP) {
			if (isWhite == Singleton<GameManager>.Instance.isControlWhite) {
				ShowPopupAccountInfo();
			}
		}
	}

	public void ClickShowPuzzleList() {
		ShowPopupPuzzleList();
	}

	public void ClickClosePuzzleList() {
		HideCurrentPopup();
	}
	//---------- End OnClick In Home-------------

	//---------- Go In Game-------------
	public void PlayPuzzleAuto() {
		if (!Singleton<GameManager>.Instance.IsReady()) {
			return;
		}
		if (Singleton<GameManager>.Instance.playMode != PlayMode.Puzzle) {
			return;
		}
		// These stay disabled while the solution plays; ShowInGamePuzzle enables them again.
		inGameButtons.PuzzleUndo.interactable = false;
		inGameButtons.PuzzleAuto.interactable = false;
		inGameButtons.PuzzleShare.interactable = false;
		Singleton<GameManager>.Instance.StartGamePuzzleAuto();
	}

	public void StartGame() {
		// HideInGameStart reads playMode to set the PvP or computer-mode buttons before the new
		// game begins.
		HideInGameStart();
		Singleton<GameManager>.Instance.NewGameSameMode();
	}

	public void StartGamePvC() {
		HideInGameStart();
		// Set after HideInGameStart; PVC and CVP take the same non-PvP branch there, so only the
		// new game depends on the new mode.
		Singleton<GameManager>.Instance.playMode = PlayMode.PVC;
		Singleton<GameManager>.Instance.NewGameSameMode();
	}

	public void StartGameCvP() {
		HideInGameStart();
		Singleton<GameManager>.Instance.playMode = PlayMode.CVP;
		Singleton<GameManager>.Instance.NewGameSameMode();
	}

	public void CustomPlay() {
		// Closes the custom-mode popup and swaps the editing buttons for undo and draw, then
		// starts from the edited position; CustomPlayPvC differs only by passing true as the first
		// flag.
		HideCurrentPopup();
		HideInGameCustomPVP();
		Singleton<GameManager>.Instance.CustomPlayStart(false, false);
	}

	public void CustomPlayPvC() {
		HideCurrentPopup();
		HideInGameCustomPVP();
		Singleton<GameManager>.Instance.CustomPlayStart(true, false);
	}


	public void CustomDelete() {
		Singleton<GameManager>.Instance.CustomDeletePiece();
	}

	public void CustomShare() {
		// Both share buttons capture the screen through the same coroutine.
		StartCoroutine(IEPostFBScreenshot());
	}

	public void PuzzleShare() {
		StartCoroutine(IEPostFBScreenshot());
	}


	private IEnumerator IEPostFBScreenshot() {
		// Waits until the frame has finished rendering so ReadPixels copies the completed frame.
		yield return new WaitForEndOfFrame ();
		int width = Screen.width;
		int height = Screen.height;
		// A full-screen RGB texture without mipmaps; Apply uploads the read pixels before sharing.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		// The share text is built from a hashtag and Application.identifier.
		UM_ShareUtility.FacebookShare("#VuaCoThe https://play.google.com/store/apps/details?id=" + Application.identifier, tex);
	}


	public void ShowPopupCustomMode() {
		// A custom setup without both kings plays the illegal sound and opens nothing.
		if (!Singleton<GameManager>.Instance.IsHaveBothKing()) {
			Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.illegal);
			return;
		}
		curPopupObj = PopupCustomMode;
		ShowCurrentPopup();
	}
	//---------- End Go In Game-------------


	//---------- Additional display on Game UI-------------
	private void ShowInGameOnlinePvp() {
		// The online layout keeps only Setting and QuitGame usable; matching starts through
		// PhotonGameManager before the board is reset.
		HideAll();
		InGameObj.SetActive(true);
		BoardGameObj.SetActive(true);

		HideAllInGame();
		inGameButtons.Setting.interactable = true;
		inGameButtons.QuitGame.interactable = true;

		Singleton<PhotonGameManager>.Instance.ShowReadyToMatching();

		Singleton<GameManager>.Instance.ResetBoard();
	}

	private void ShowInGamePuzzle() {
		// Shows the four puzzle controls and re-enables the three that PlayPuzzleAuto disables.
		HideAll();
		InGameObj.SetActive(true);
		BoardGameObj.SetActive(true);

		HideAllInGame();
		inGameButtons.Setting.interactable = true;
		inGameButtons.QuitGame.interactable = true;
		inGameButtons.PuzzleSelect.gameObject.SetActive(true);
		inGameButtons.PuzzleAuto.gameObject.SetActive(true);
		inGameButtons.PuzzleUndo.gameObject.SetActive(true);
		inGameButtons.PuzzleShare.gameObject.SetActive(true);
		inGameButtons.PuzzleAuto.interactable = true;
		inGameButtons.PuzzleShare.interactable = true;
		inGameButtons.PuzzleUndo.interactable = true;

		Singleton<GameManager>.Instance.ResetBoard();
	}

	private void ShowInGameCustomPvP() {
		HideAll();
		InGameObj.SetActive(true);
		BoardGameObj.SetActive(true);
		// In this class, CustomPvCObj is turned off again only on the escape popup's confirm path.
		CustomPvCObj.SetActive(true);

		HideAllInGame();
		inGameButtons.Setting.interactable = true;
		inGameButtons.QuitGame.interactable = true;
		inGameButtons.CustomDelete.gameObject.SetActive(true);
		inGameButtons.CustomPlay.gameObject.SetActive(true);
		inGameButtons.CustomShare.gameObject.SetActive(true);

		Singleton<GameManager>.Instance.ResetBoard();
	}

	private void HideInGameCustomPVP() {
		// Leaves editing: hides the custom buttons and shows undo and draw, both usable.
		HideAllInGame();
		inGameButtons.UndoPvP.gameObject.SetActive(true);
		inGameButtons.DrawGamePvP.gameObject.SetActive(true);
		inGameButtons.UndoPvP.interactable = true;
		inGameButtons.DrawGamePvP.interactable = true;
	}

	private void ShowInGameStart() {
		// Interactable flags are set before HideAllInGame, which changes only active states.
		inGameButtons.Setting.interactable = true;
		inGameButtons.QuitGame.interactable = true;
		inGameButtons.Undo.interactable = false;

		HideAllInGame();

		 // PvP shows undo and draw disabled alongside StartGame; other modes show Undo disabled
		 // and open the side-choice popup.
		 if (Singleton<GameManager>.Instance.playMode == PlayMode.PVP) {
			inGameButtons.UndoPvP.gameObject.SetActive(true);
			inGameButtons.DrawGamePvP.gameObject.SetActive(true);
			inGameButtons.UndoPvP.interactable = false;
			inGameButtons.DrawGamePvP.interactable = false;
			inGameButtons.StartGame.gameObject.SetActive(true);
		} 
		else {
			inGameButtons.Undo.gameObject.SetActive(true);
			curPopupObj = PopupChooseSide;
			ShowCurrentPopup();
		}

		Singleton<GameManager>.Instance.ResetBoard();
	}

	private void HideAllInGame() {
		// Hides each mode-specific button; each Show method then activates only its own set.
		inGameButtons.Undo.gameObject.SetActive(false);
		inGameButtons.UndoPvP.gameObject.SetActive(false);
		inGameButtons.DrawGamePvP.gameObject.SetActive(false);
		inGameButtons.CustomPlay.gameObject.SetActive(false);
		inGameButtons.CustomDelete.gameObject.SetActive(false);
		inGameButtons.CustomShare.gameObject.SetActive(false);
		inGameButtons.StartGame.gameObject.SetActive(false);
		inGameButtons.PuzzleSelect.gameObject.SetActive(false);
		inGameButtons.PuzzleAuto.gameObject.SetActive(false);
		inGameButtons.PuzzleUndo.gameObject.SetActive(false);
		inGameButtons.PuzzleShare.gameObject.SetActive(false);
	}

	private void HideInGameStart() {
		// Undo becomes usable once a game starts; in computer modes this also closes the
		// side-choice popup through HideCurrentPopup, which resumes the game.
		inGameButtons.Setting.interactable = true;
		inGameButtons.QuitGame.interactable = true;
		inGameButtons.Undo.interactable = true;
		HideAllInGame();

		if (Singleton<GameManager>.Instance.playMode == PlayMode.PVP) {
			inGameButtons.UndoPvP.gameObject.SetActive(true);
			inGameButtons.DrawGamePvP.gameObject.SetActive(true);
			inGameButtons.UndoPvP.interactable = true;
			inGameButtons.DrawGamePvP.interactable = true;
		} 
		else {
			inGameButtons.Undo.gameObject.SetActive(true);
			HideCurrentPopup();
		}

		inGameButtons.StartGame.gameObject.SetActive(false);
	}

	//---------- End Additional display on Game UI-------------

	//---------- Play as usual-------------
	public void Undo() {
		Singleton<GameManager>.Instance.Undo();
	}

	private void RestartGame() {
		// Closes the result popup, calling ResumeIfNeed, before the restart path for the current
		// mode runs.
		HideCurrentPopup();
		// Online restart rebuilds the online matching screen only.
		if (Singleton<GameManager>.Instance.playMode == PlayMode.OnlinePVP) {
			// Re-runs the readiness, online and gold checks before rebuilding the matching screen.
			PlayOnlinePvP();
		}
		else if (Singleton<GameManager>.Instance.playMode == PlayMode.CustomPVP) {
			// Custom games restart with the second flag true, unlike the first start from
			// CustomPlay.
			Singleton<GameManager>.Instance.CustomPlayStart(false, true);
		}
		else {
			Singleton<GameManager>.Instance.NewGameSameMode();
		}
	}
	//---------- End Play as usual-------------

	//---------- Popup in game-------------
	public void ShowPopupLostConnect() {
		// Yes/no popups hide any tracked popup without resuming, optionally pause, show, then
		// refill the shared popup; here Stay resumes through HideCurrentPopup and Exit goes home.
		HideOldPopupIfExits();
		Singleton<GameManager>.Instance.PauseIfCould();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Mất kết nối";
		popUpYesNo.txtButton1.text = "Ở lại";
		popUpYesNo.txtButton2.text = "Thoát";
		popUpYesNo.onClose = HideCurrentPopup;
		popUpYesNo.onButton1 = HideCurrentPopup;
		popUpYesNo.onButton2 = ShowHome;
		Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.error);
	}

	public void ShowPopupEnemyQuit() {
		// Same Stay and Exit choices as a lost connection, but with an ad and the win sound.
		AdmobPlugin.Instance().ShowFullAd();
		HideOldPopupIfExits();
		Singleton<GameManager>.Instance.PauseIfCould();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Đối thủ bỏ chạy. Ở lại?";
		popUpYesNo.txtButton1.text = "Ở lại";
		popUpYesNo.txtButton2.text = "Thoát";
		popUpYesNo.onClose = HideCurrentPopup;
		popUpYesNo.onButton1 = HideCurrentPopup;
		popUpYesNo.onButton2 = ShowHome;
		Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.win);
	}

	public void ShowPopupNewGame(string result) {
		AdmobPlugin.Instance().ShowFullAd();
		HideOldPopupIfExits();
		Singleton<GameManager>.Instance.PauseIfCould();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		// result is shown as given; Replay goes through RestartGame, which picks the restart for
		// the current mode.
		popUpYesNo.txtQuestion.text = result;
		popUpYesNo.txtButton1.text = "Chơi lại";
		popUpYesNo.txtButton2.text = "Không";
		popUpYesNo.onClose = HideCurrentPopup;
		popUpYesNo.onButton1 = RestartGame;
		popUpYesNo.onButton2 = HideCurrentPopup;
	}

	public void ShowPopupEscapeGame() {
		HideOldPopupIfExits();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Thoát trận này?";
		popUpYesNo.txtButton1.text = "Có";
		popUpYesNo.txtButton2.text = "Không";
		// With onClose null, PopupUI.Close does nothing, so only the two buttons act on this
		// popup.
		popUpYesNo.onClose = null;
		popUpYesNo.onButton1 = delegate() {
			Singleton<GameManager>.instance.playMode = PlayMode.None;
			Singleton<PhotonGameManager>.Instance.Surrender();
			// StopIfCould no longer sees a custom setup, so its trays are cleared here.
			Singleton<CustomPvpManager>.Instance.ClearPieces();
			CustomPvCObj.SetActive(false);
			ShowHome();
		};
		popUpYesNo.onButton2 = HideCurrentPopup;
	}

	public void ShowPopupConfirmDrawGame() {
		HideOldPopupIfExits();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Xác nhận hòa cờ?";
		popUpYesNo.txtButton1.text = "Hòa";
		popUpYesNo.txtButton2.text = "Không";
		popUpYesNo.onClose = null;
		// Confirming goes straight to ShowHome, which stops the game.
		popUpYesNo.onButton1 = ShowHome;
		popUpYesNo.onButton2 = HideCurrentPopup;
	}

	public void ShowPopupConfirmPuzzleLose() {
		HideOldPopupIfExits();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Thua";
		popUpYesNo.txtButton1.text = "Chơi lại";
		popUpYesNo.txtButton2.text = "Không";
		popUpYesNo.onClose = null;
		// Retry reloads the last puzzle without the list; this popup does not request a pause.
		popUpYesNo.onButton1 = ReplayPuzzle;
		popUpYesNo.onButton2 = HideCurrentPopup;
		Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.lose);
	}

	public void ShowPopupConfirmPuzzleWin() {
		AdmobPlugin.Instance().ShowFullAd();
		HideOldPopupIfExits();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Thắng";
		popUpYesNo.txtButton1.text = "Chơi tiếp";
		popUpYesNo.txtButton2.text = "Không";
		popUpYesNo.onClose = null;
		popUpYesNo.onButton1 = delegate() {
			// The next puzzle is requested before the popup closes and the game resumes.
			Singleton<PuzzleManager>.Instance.OnBtnNext();
			HideCurrentPopup();
		};
		popUpYesNo.onButton2 = HideCurrentPopup;
		Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.win);
	}

	public void ShowPopupTryReconnectInternet() {
		HideOldPopupIfExits();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		popUpYesNo.txtQuestion.text = "Lỗi kết nối";
		popUpYesNo.txtButton1.text = "Thử lại";
		popUpYesNo.txtButton2.text = "Bỏ";
		popUpYesNo.onClose = null;
		popUpYesNo.onButton1 = delegate() {
			// Reconnect is requested before the popup closes.
			Singleton<OnlineGameManager>.Instance.Reconnect();
			HideCurrentPopup();
		};
		popUpYesNo.onButton2 = HideCurrentPopup;
		Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.error);
	}

	public void ShowPopupNeedMoreGold() {
		HideOldPopupIfExits();
		curPopupObj = PopupYesNoObj;
		ShowCurrentPopup();
		// The message includes AccountManager.GoldPerMatch.
		popUpYesNo.txtQuestion.text = "Không đủ " + AccountManager.GoldPerMatch + " xu";
		popUpYesNo.txtButton1.text = "Nạp xu";
		popUpYesNo.txtButton2.text = "Bỏ";
		popUpYesNo.onClose = null;
		popUpYesNo.onButton1 = delegate() {
			// Hide first: HideCurrentPopup clears curPopupObj and the background, then
			// ShowPopupAccount sets both again.
			HideCurrentPopup();
			ShowPopupAccount();
		};
		popUpYesNo.onButton2 = HideCurrentPopup;
		Singleton<SoundManager>.Instance.PlaySound(Singleton<SoundManager>.Instance.sounds.error);
	}
	//---------- End Popup in game-------------


	//---------- Popup method-------------

	public void ShowPopupSetting() {
		// These popups replace curPopupObj without first hiding a popup already tracked.
		curPopupObj = PopupSettingObj;
		ShowCurrentPopup();
	}

	public void ShowPopupPuzzleList() {
		// The game is paused while the list is open; BindData then selects the group holding the
		// last puzzle, so id 2500 gives (2499 / 1000) + 1 = group 3.
		Singleton<GameManager>.Instance.PauseIfCould();
		curPopupObj = PopupPuzzleList;
		ShowCurrentPopup();
		puzzleScroller.BindData();
	}

	public void ShowPopupAccount() {
		curPopupObj = PopupAccount;
		ShowCurrentPopup();
	}

	public void ShowPopupAccountInfo() {
		// User info is synced before the popup becomes visible.
		Singleton<AccountManager>.Instance.SyncDataToUserInfoPoup();
		curPopupObj = PopupAccountInfo;
		ShowCurrentPopup();
	}

	public void CloseCurrentPopup() {
		HideCurrentPopup();
	}

	public void RateUs() {
		// Opens the store page for Application.identifier through the market scheme.
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void OpenFanpage() {
	}

	public void MoreGames() {
	}

	private void HideAll() {
		HomeObj.SetActive(false);
		InGameObj.SetActive(false);
		BoardGameObj.SetActive(false);
		PopupYesNoObj.SetActive(false);
		// Also hides the background and calls ResumeIfNeed, so each screen switch resumes a paused
		// game first.
		HideCurrentPopup();
	}

	private void HideCurrentPopup() {
		// The background is hidden and ResumeIfNeed is called even when no popup is tracked.
		PopupBgObj.SetActive(false);
		if (curPopupObj != null) {
			curPopupObj.SetActive(false);
			curPopupObj = null;
		}
		Singleton<GameManager>.Instance.ResumeIfNeed();
	}

	private void HideOldPopupIfExits() {
		// Hides only the popup: the background stays and the game is not resumed, so a replacement
		// popup opens over the same state.
		if (curPopupObj != null) {
			curPopupObj.SetActive(false);
			curPopupObj = null;
		}
	}

	private void ShowCurrentPopup() {
		// The background is shown even if curPopupObj is null.
		PopupBgObj.SetActive(true);
		if (curPopupObj != null) {
			curPopupObj.SetActive(true);
		}
	}
	//---------- End Popup method-------------
}
