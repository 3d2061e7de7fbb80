/*
 * Fades the CanvasRenderer from transparent to opaque, reaching full alpha after 1 / fadeSpeed
 * seconds; for example, a speed of 2 takes half a second.
 */
using UnityEngine;

public class FadeInScript : MonoBehaviour {

	public float fadeSpeed = 1.0f;
	
	private CanvasRenderer _renderer;
	
	private float _elapsed;
	
	void Start () {
		_renderer = GetComponent<CanvasRenderer>();
		_elapsed = 0;
		_renderer.SetAlpha(0);
	}
	
	void Update () {
		_elapsed += Time.deltaTime;
		if (_renderer.GetAlpha() < 1) {
			_renderer.SetAlpha(Mathf.Lerp (0, 1, fadeSpeed * _elapsed));
		}
	}
}
