/*
 * Shows the tombstone count in the attached Text once at start, and changes PEOPLE to PERSON when
 * the count is exactly one.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathTollController : MonoBehaviour {

	public string text = "{0} PEOPLE DIED TRYING TO CROSS THE BORDER";
	
	private Text _view;

	void Start() {
		_view = GetComponent<Text>();
		int dieCount = Tombstones.GetDeathToll();
		string message = string.Format(text, dieCount);
		if (dieCount == 1) {
		    message = message.Replace("PEOPLE", "PERSON");
		}
		_view.text = message;
	}
	
	void Update () {
		
	}
	
	void OnEnable () {
		
	}
}
