/*
 * OnEnterScene draws an empty label over a zero-sized rect relative on all sides; OnGUI and
 * OnInScene have empty bodies.
 */
using UnityEngine;
using VelteLix;

public class TaskPanelGUI
{
	private string m_sTarget ;   
	private string m_sReward ;
	private string m_sFinished ;

	HorizontalTouchSlidePanel roomShowcasePanel;

	public TaskPanelGUI( ) {

	}
	
	public void OnGUI( int iSceneId ) {


	}

	public void OnEnterScene() {

		GUI.Label(	CsGUI.CRect(0,0,0,0, UIRelative.AllRelative), string.Empty);                                                          
	}

	public void OnInScene() {

	}
}
