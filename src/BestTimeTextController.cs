/*
 * Each frame, shows the fastest HighScoreTable entry in the attached Text, with its time as
 * minutes, seconds and milliseconds followed by its name, or clears the text when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestTimeTextController : MonoBehaviour {

	public string text = "Best: {0} {1}";

	private Text _view;

	void Start() {
		_view = GetComponent<Text>();
	}
    
    void Update() {
        string name = HighScoreTable.GetHighScoreName();
        float time = HighScoreTable.GetHighScoreTime();
        if (name != null) {
            // Splits the seconds into parts; for example 75.25 gives 1 minute, then 15 seconds,
            // then 0.25 left over, which is 250 milliseconds.
            int minutes = Mathf.FloorToInt(time / 60F);
            time -= minutes * 60;
            int seconds = Mathf.FloorToInt(time);
            time -= seconds * 1;
            int milliseconds = Mathf.FloorToInt(time * 1000);
            
            string timeText = string.Format("{0}:{1:00}.{2:000}", minutes, seconds, milliseconds);
            _view.text = string.Format(text, timeText, name);
        } else {
            // A null name means either no table instance exists or the table is empty.
            _view.text = null;
        }
    }
}
