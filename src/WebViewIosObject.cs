/*
 * Component with web view methods for setup, margins, visibility, URL loading and script
 * evaluation; every body is empty, so calls do nothing.
 */
using UnityEngine;


public class WebViewIosObject : MonoBehaviour {

	public void Init() {

	}
	void OnDestroy() {

	}
	
	public void SetMargins(int left, int top, int right, int bottom) {

	}
	
	public void SetVisibility(bool v) {

	}
	
	public void LoadURL(string url) {

	}
	
	public void EvaluateJS(string js) {

	}
}
