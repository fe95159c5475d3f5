/*
 * Relays a popup's button clicks: each click plays a sound and runs its assigned callback, or
 * falls back to Close, which runs onClose if it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupUI : MonoBehaviour {
	public Text txtQuestion;
	public Text txtButton1;
	public Text txtButton2;
	public System.Action onButton1;
	public System.Action onButton2;
	public System.Action onClose;

	public void OnClickButton1 () {
		Singleton<SoundManager>.Instance.PlayButtonClick();
		if (onButton1 != null) {
			onButton1.Invoke();
		} else {
			// If onClose is also null, the click only plays the sound.
			Close();
		}
	}

	public void OnClickButton2 () {
		Singleton<SoundManager>.Instance.PlayButtonClick();
		if (onButton2 != null) {
			onButton2.Invoke();
		} else {
			Close();
		}
	}

	public void Close() {
		if (onClose != null) {
			onClose.Invoke();
		}
	}
}
