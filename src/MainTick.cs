using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelteLix;

/// <summary>
/// mono 驱动
/// </summary>
[AddComponentMenu( "Game/MainTick" )]
public class MainTick : MonoBehaviour 
{
	private VelteLix.Timer _closeApplicationTimer;
	public MainTick()
	{
	}
	
	void Start() {
		Debug.Log( "MainTick start" );
		DontDestroyOnLoad( this.gameObject );
		Application.targetFrameRate = GameConstants.maxFrameRate; 

		_closeApplicationTimer = new VelteLix.Timer( 100, 0 );
		_closeApplicationTimer.addEventListener( VelteLix.Events.TIMER, new VelteLix.Dispatcher.Method( this.closeTimer ) );

		VelteLix.Main.instance.init();
		VelteLix.Main.instance.mainTick = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		try {
		// 在这里处理游戏的数据主循环，时间相关的处理都在这里进行

		#if UNITY_ANDROID
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			Debug.Log( "quit application" );
		}
		#endif
		GameData.tickStep = "MainTick.Update";
		GameData.tickCount ++;
		VelteLix.Main.instance.tick();
		} catch( Exception e ) {
			Debug.Log( e.Message + "\n" + e.StackTrace );
	}
	}

	private void closeTimer( Events evt )
	{
		this._closeApplicationTimer.stop();
		VelteLix.Main.instance.applicationQuit();
	}

	private void closeGame( Events evt )
	{
		if ( (string)evt.data.get( "button" ) == "N" )
			return;

		this._closeApplicationTimer.start();
	}

	public void loadUrlComplete( string url )
	{
		VelteLix.Web.instance.loadUrlComplete( url );
	}

	public void loadUrlStart( string url )
	{
		VelteLix.Web.instance.loadUrlStart( url );
	}

	public void loadUrlError( string url )
	{
		VelteLix.Web.instance.loadUrlError( url );
	}

	public void requestUrlComplete( string data )
	{
		string[] da = data.Split( '&' );
		string url = WWW.UnEscapeURL( da[ 0 ] );
		string re = WWW.UnEscapeURL( da[ 1 ] );

		Events e = new Events();
		e.data.put( "url", url );
		e.data.put( "response", re );
		VelteLix.Web.instance.requestUrlComplete( e );
	}

	public void requestUrlError( string data )
	{
		string[] da = data.Split( '&' );
		string url = WWW.UnEscapeURL( da[ 0 ] );
		string err = WWW.UnEscapeURL( da[ 1 ] );
		
		Events e = new Events();
		e.data.put( "url", url );
		e.data.put( "error", err );
		VelteLix.Web.instance.requestUrlError( e );
	}

	public void activityError( string error )
	{
		VelteLix.AlertModule.instance.alert( "ae:" + error );
	}

    private void OnApplicationFocus()
    {
    }

    private void OnApplicationPause()
    {
    }

    private void OnApplicationQuit()
    {
        Debug.Log( "application quit" );
    }

	//=============unity find path
	public void searchRangePath( Vector3 pos, int searchLength, VelteLix.Dispatcher.Method method )
	{
		StartCoroutine( ConstantFindPath( pos, searchLength, method ) );
	}
	
	private VelteLix.Dispatcher.Method _constantPathMethod;
	public IEnumerator ConstantFindPath( Vector3 pos, int searchLength, VelteLix.Dispatcher.Method method )
	{
		_constantPathMethod = method;
		Pathfinding.ConstantPath constPath = Pathfinding.ConstantPath.Construct( pos, searchLength, p => { _constantPathMethod = method; OnPathComplete( p ); } );
		AstarPath.StartPath( constPath );
		
		yield return constPath.WaitForPath();
	}
	
	public void OnPathComplete( Pathfinding.Path p )
	{
	    Pathfinding.ConstantPath path = p as Pathfinding.ConstantPath; 
	    List<Pathfinding.GraphNode> nodes = path.allNodes; 
	    List<Vector3> li = new List<Vector3>();
		 
		int startIndex = 100;
		if ( nodes.Count < startIndex )
			startIndex = nodes.Count / 2;
		for( int i = nodes.Count - 1; i >= startIndex; i -- )
		{
			Vector3 n = ( Vector3 ) nodes[ i ].position;
			li.Add( n );
		} 
		
		Events evt = new Events();

		evt.data.put( "path", li );
		if ( _constantPathMethod != null )
			_constantPathMethod( evt );

		_constantPathMethod = null;
	} 
}
