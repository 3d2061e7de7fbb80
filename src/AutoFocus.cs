/*
 * Gives keyboard focus to the InputField on this object as soon as the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoFocus : MonoBehaviour {

	// Use this for initialization
	void Start () {
        InputField input = this.GetComponent<InputField>();
        input.ActivateInputField();
        input.Select();
	}
}
