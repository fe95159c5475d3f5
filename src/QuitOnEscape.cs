using UnityEngine;

// For some Android devices, the “Back” button serves two responsibilities : (a) to pop the current view and (b) to request applications quit.
public class QuitOnEscape : MonoBehaviour {

	private bool isShowDialogQuit = false;

	// Update is called once per frame
	void Update() {
		// The flag stops repeated back presses from stacking more quit dialogs until the current
		// one answers.
		if (Input.GetKeyUp(KeyCode.Escape) && !isShowDialogQuit) {
			isShowDialogQuit = true;
			Debug.Log("Show dialog quit");
			Singleton<ServicesManager>.Instance.nativePopup.ShowDialog("Thông báo",
			                                                           "Đóng ứng dụng?",
			                                                           OnDialogQuitClose);
		}
	}

	private void OnDialogQuitClose(int result) {
		isShowDialogQuit = false;
		// Result 0 quits; any other result only clears the flag so the next back press can ask
		// again.
		switch (result) {
			case 0:
				Application.Quit();
				break;
			case 1:
				break;
			default:
				break;
		}
	}
}
