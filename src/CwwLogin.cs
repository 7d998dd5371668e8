/*
 * Runs the login screen. Start starts the Flurry session, Tapjoy and the Facebook plugin, and if a
 * Facebook session already exists it goes straight on. Otherwise any touch on the screen asks for
 * Facebook login with read permissions. Results arrive through static FacebookManager events,
 * which OnEnable subscribes and OnDisable removes. A session-opened event leads to Go, which
 * schedules three reminder notifications and loads the "LoadMenu" scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using CwwLib;

public class CwwLogin : MonoBehaviour {
	
	private LogGuy Log;
	
	bool isLogin;
	
	public GameObject btnFace;
	public GameObject btnTap;
	
	protected Ray ray;
	protected RaycastHit hit;
	
	string[] permissions = new string[] {"read_friendlists","user_photos"};
	private string[] publish_permissions = new string[] { "publish_actions", "publish_stream" };
	
	/// <summary>
	/// Seconds left before a touch may start another login attempt. It starts at 1, so touches in
	/// the first second after the scene loads are ignored.
	/// </summary>
	float delay = 1.0f;
	
	void Awake()
	{
		// Awake runs before Start, so the frame rate target is set before any plugin setup.
		Application.targetFrameRate = 60;
	}

	// Use this for initialization
	void Start () {
		
		// GameObject.Find returns null when no object named "+LogGuy" exists, and GetComponent on
		// that null throws, which stops the rest of Start.
		Log = GameObject.Find("+LogGuy").GetComponent<LogGuy>();
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY",false,false,false);
		FlurryAndroid.setLogEnabled(true);
		
		TapjoyAndroid.init(CwwTapjoy.androidTapjoyId,CwwTapjoy.androidTapjoySecretKey ,true);

		FacebookCombo.init();
		// Only the Facebook button is shown. With a valid session Go leaves the scene at once, so
		// no tap is needed.
		btnFace.SetActive(true);
		btnTap.SetActive(false);
		if(FacebookCombo.isSessionValid())
		{
			Go();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down by frame time. At 60 fps it drops about 0.0167 per frame, so after a login
		// attempt about 60 frames pass before another touch counts. A touch anywhere qualifies,
		// not only one on btnFace.
		delay -= Time.deltaTime;
		if(delay <= 0 && Input.touchCount>0)
		{
			delay = 1.0f;
			FacebookCombo.loginWithReadPermissions(permissions);
			iTween.ShakeScale(btnFace, new Vector3(0.1f,0.1f,0.1f), 0.2f);
		}
	}
		
	/// <summary>
	/// These are static events, so each handler added here is removed in OnDisable; loading another
	/// scene destroys this object, and a handler left in place would still point at it.
	/// </summary>
	void OnEnable()
	{
		// Listen to all Facebook events
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrlEvent;
		FacebookManager.dialogFailedEvent += dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
		FacebookManager.shareDialogFailedEvent += shareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEvent;
		FacebookManager.dialogFailedEvent -= dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		
		FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
	}
	
	void sessionOpenedEvent()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		
		Go();
	}
	
	
	void loginFailedEvent( P31Error error )
	{
		Debug.Log( "Facebook login failed: " + error );
	}
	
	void dialogCompletedWithUrlEvent( string url )
	{
		Debug.Log( "dialogCompletedWithUrlEvent: " + url );
	}
	
	
	void dialogFailedEvent( P31Error error )
	{
		Debug.Log( "dialogFailedEvent: " + error );
	}
	
	void facebokDialogCompleted()
	{
		Debug.Log( "facebokDialogCompleted" );
	}
	
	
	void graphRequestCompletedEvent( object obj )
	{
		Debug.Log( "graphRequestCompletedEvent" );
		Prime31.Utils.logObject( obj );
	}
	
	
	void facebookCustomRequestFailed( P31Error error )
	{
		Debug.Log( "facebookCustomRequestFailed failed: " + error );
	}
	
	
	void facebookComposerCompletedEvent( bool didSucceed )
	{
		Debug.Log( "facebookComposerCompletedEvent did succeed: " + didSucceed );
	}
	
	
	void reauthorizationSucceededEvent()
	{
		Debug.Log( "reauthorizationSucceededEvent" );
	}
	
	
	void reauthorizationFailedEvent( P31Error error )
	{
		Debug.Log( "reauthorizationFailedEvent: " + error );
		// Reloads the scene at build index 0, restarting from the first scene.
		Application.LoadLevel(0);
	}
	
	void shareDialogFailedEvent( P31Error error )
	{
		Debug.Log( "shareDialogFailedEvent: " + error );
	}
	
	void shareDialogSucceededEvent( Dictionary<string,object> dict )
	{
		Debug.Log( "shareDialogSucceededEvent" );
		Prime31.Utils.logObject( dict );
	}
	
	public void Go()
	{
		// The first arguments are 60*60*24 = 86400 multiplied by 1, 3 and 7, giving 86400, 259100
		// (the threefold value minus 100) and 604800. The text arguments are the same for all
		// three.
		CwwLib.Cww.ScheduleLocalNotification(60*60*24*1, "Login today to get reward.","CAR WOW the most fantasy racing game you ever seen!!!","I need you :3");
		CwwLib.Cww.ScheduleLocalNotification(60*60*24*3-100, "Login today to get reward.","CAR WOW the most fantasy racing game you ever seen!!!","I need you :3");
		CwwLib.Cww.ScheduleLocalNotification(60*60*24*7, "Login today to get reward.","CAR WOW the most fantasy racing game you ever seen!!!","I need you :3");
		
		Application.LoadLevel("LoadMenu");
	}
}
