/*
 * Shows exactly one of objOn or objOff; a press on either switches to the other, plays a click and
 * reports the new state through OnSetState.
 */
using UnityEngine;

public class CustomToggle : MonoBehaviour {
	public GameObject objOn;
	public GameObject objOff;

	public System.Action<bool> OnSetState;

	// Use this for initialization
	void Start () {
		
	}
		
	public void SetOn() {
		objOn.SetActive(true);
		objOff.SetActive(false);
	}

	public void SetOff() {
		objOn.SetActive(false);
		objOff.SetActive(true);
	}

	public void OnPressOn() {
		Singleton<SoundManager>.Instance.PlayButtonClick();
		SetOff();
		// OnSetState is invoked without a null check, so it must be assigned before either press
		// handler runs.
		OnSetState(false);
	}

	public void OnPressOff() {
		Singleton<SoundManager>.Instance.PlayButtonClick();
		SetOn();
		OnSetState(true);
	}
}
