/*
 * Connects the settings screen controls to the stored Setting record and to the systems each value
 * affects. Start reads the record once, applies each value through the Sync methods and then hooks
 * up the music and sound toggles. Every handler follows the same cycle: read the Setting from
 * ServicesManager, change one field, apply it with the matching Sync method and write the record
 * back. Piece, board and avatar choices cycle through their arrays, and the Sync methods clamp
 * stored indices into range before using them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : Singleton<SettingManager> {

	public CustomToggle toggleMusic;
	public CustomToggle toggleSound;

	public Text txtLevelAI;

	public Image imgPiece;
	public Image imgBoard;
	public Image imgAvatar;
	public Sprite[] pieces;
	public Sprite[] boards;

	// Use this for initialization
	void Start () {
		Setting setting = ServicesManager.Instance.GetSetting();
		SyncMusic(setting);
		SyncSound(setting);
		SyncLevelAi(setting);
		SyncPiece(setting);
		SyncBoard(setting);
		SyncAvatar();

		// Set Callbacks
		toggleMusic.OnSetState = OnSetMusic;
		// The callbacks are attached only after the initial sync has set both toggles.
		toggleSound.OnSetState = OnSetSound;
	}

	void OnSetMusic(bool isOn)
	{
		Setting setting = ServicesManager.Instance.GetSetting();
		setting.isMusic = isOn;
		SyncMusic(setting);
		ServicesManager.Instance.SetSetting(setting);
	}

	void OnSetSound(bool isOn)
	{
		Setting setting = ServicesManager.Instance.GetSetting();
		setting.isSound = isOn;
		SyncSound(setting);
		ServicesManager.Instance.SetSetting(setting);	
	}

	public void OnLevelAIPress(){
		SoundManager.Instance.PlayButtonClick();

		Setting setting = ServicesManager.Instance.GetSetting();
		int maxLevel = GameManager.Instance.levelsAI.Length;
		int next = setting.levelAI + 1;

		// AI levels are one-based and wrap around; with 5 entries in levelsAI, level 5 goes back
		// to 1. SyncLevelAi passes the level minus one to GameManager.
		next = next > maxLevel ? 1 : next;

		setting.levelAI = next;
		SyncLevelAi(setting);

		ServicesManager.Instance.SetSetting(setting);
	}

	public void OnPiecePress(){
		SoundManager.Instance.PlayButtonClick();

		Setting setting = ServicesManager.Instance.GetSetting();
		int max = pieces.Length;
		int next = setting.pieceID + 1;

		// Piece ids are zero-based and wrap to 0 at pieces.Length; with 4 sets, id 3 goes back to
		// 0.
		next = next >= max ? 0 : next;

		setting.pieceID = next;
		SyncPiece(setting);

		// Pieces already on the board are redrawn once the new set has been applied.
		GameManager.Instance.RenewSpriteAllPieces();

		ServicesManager.Instance.SetSetting(setting);
	}

	public void OnBoardPress()
	{
		SoundManager.Instance.PlayButtonClick();

		Setting setting = ServicesManager.Instance.GetSetting();
		int max = boards.Length;
		int next = setting.boardID + 1;

		next = next >= max ? 0 : next;

		setting.boardID = next;
		SyncBoard(setting);

		ServicesManager.Instance.SetSetting(setting);
	}

	public void OnAvatarPress(){
		SoundManager.Instance.PlayButtonClick();

		Setting setting = ServicesManager.Instance.GetSetting();
		int max = AssetsManager.Instance.avatars.Length;
		int next = setting.avatarId + 1;

		next = next >= max ? 0 : next;

		setting.avatarId = next;
		// The avatar is saved and sent to OnlineGameManager before SyncAvatar runs, because
		// SyncAvatar reads the id back from the stored record rather than taking a parameter.
		ServicesManager.Instance.SetSetting(setting);
		OnlineGameManager.Instance.SetAvatar(next);

		SyncAvatar();
	}

	void SyncMusic(Setting setting){
		if (setting.isMusic){
			toggleMusic.SetOn();
		}else{
			toggleMusic.SetOff();
		}
		SoundManager.Instance.ToggleMusic(setting.isMusic);
	}

	void SyncSound(Setting setting){
		if (setting.isSound){
			toggleSound.SetOn();
		}else{
			toggleSound.SetOff();
		}
		SoundManager.Instance.ToggleSound(setting.isSound);
	}

	void SyncLevelAi(Setting setting){
		txtLevelAI.text = setting.levelAI.ToString();
		GameManager.Instance.SetAILevel(setting.levelAI - 1);
	}

	void SyncPiece(Setting setting){
		int id = setting.pieceID;
		// A stored id outside the array is clamped: with 4 sprites, -2 shows set 0 and 9 shows set
		// 3.
		id = id < 0 ? 0 : id;
		id = id >= pieces.Length ? pieces.Length - 1 : id;

		imgPiece.sprite = pieces[id];
		AssetsManager.Instance.ApplyChessSet(id);
	}

	void SyncBoard(Setting setting){
		int id = setting.boardID;
		int max = boards.Length;
		id = id < 0 ? 0 : id;
		id = id >= max ? max-1 : id;

		imgBoard.sprite = boards[id];
		AssetsManager.Instance.ApplyBoard(id);
	}

	public void SyncAvatar(){
		Debug.Log("SyncAvatar");
		Setting setting = ServicesManager.Instance.GetSetting();
		int id = setting.avatarId;
		int max = AssetsManager.Instance.avatars.Length;
		id = id < 0 ? 0 : id;
		id = id >= max ? max-1 : id;

		imgAvatar.sprite = AssetsManager.Instance.GetAvatar(id);

		// After the sprite is set, the user info popup and the game view are refreshed.
		AccountManager.Instance.SyncDataToUserInfoPoup();
		GameManager.Instance.SyncAvatar();
	}
}
