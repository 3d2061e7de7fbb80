/*
 * Shows the shared timer's elapsed time as minutes, seconds and milliseconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerTextController : MonoBehaviour {

    private Text _view;

	// Use this for initialization
	void Start () {
        _view = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {

        float elapsed = Timer.GetElapsed();

        int mins = Mathf.FloorToInt(elapsed / 60);
        elapsed -= mins * 60;

        int secs = Mathf.FloorToInt(elapsed);
        elapsed -= secs * 1;

        // For example, 125.4567 s gives 2 minutes, with 5.4567 left over, then 5 seconds and 456
        // milliseconds, shown as "2:05.456".
        int millis = Mathf.FloorToInt(elapsed * 1000);

        _view.text = string.Format("{0}:{1:00}.{2:000}", mins, secs, millis);
    }
}
