/*
 * A modal name-entry dialog. Show displays a formatted time and pauses the game by setting the
 * time scale to zero, and Hide restores the saved scale. On every frame that Return is held, it
 * raises the submit event with the name field's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreDialogue : MonoBehaviour {

	public GameObject dialog;
	public Text timeText;
	public InputField nameField;
	
	private float _timeScale;

	public delegate void OnSubmitDelegate(HighScoreDialogue dialog, string text);
	public event OnSubmitDelegate OnSubmitEvent;

	void Start () {
		// Saved before the Hide call below so that Hide restores the current scale rather than the
		// field's default of zero.
		_timeScale = Time.timeScale;
		Hide();
	}
	
	void Update () {
		if (Input.GetKey(KeyCode.Return)) {
			if (OnSubmitEvent != null) {
				OnSubmitEvent(this, nameField.text);
			}
		}
	}

	public void Show(float time) {
		dialog.SetActive(true);

		int minutes = Mathf.FloorToInt(time / 60F);
        time -= minutes * 60;
        int seconds = Mathf.FloorToInt(time);
        time -= seconds * 1;
        int milliseconds = Mathf.FloorToInt(time * 1000);
		timeText.text = string.Format("{0}:{1:00}.{2:000}", minutes, seconds, milliseconds);

		_timeScale = Time.timeScale;
		Time.timeScale = 0;
	}
	
	public void Hide() {
		dialog.SetActive(false);
		Time.timeScale = _timeScale;
	}
}
