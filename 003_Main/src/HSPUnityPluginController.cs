/*
 * Unity component that configures the HSP plugin once per app. The first instance to wake becomes
 * the static Instance, copies settings into HSPUnityPlugin and attaches the callback manager to
 * its own game object. It then forwards app pauses to native code while a user is logged in, and
 * clears Instance when it is destroyed.
 */
using UnityEngine;
using NE.Hsp;

public class HSPUnityPluginController : MonoBehaviour
{
	public string gameId = "GAME_ID";
	public string gameVersion = "1.0.0";
	public LogLevelType logLevel = LogLevelType.INFO;
    public int gameNo;
    public HSPLaunchingZoneType serviceZone;
    public HSPAndroidMarkets androidMarket;
    public HSPIOSMarkets iosMarket;
    public bool useUiForVersionCheck = true;
    public bool useUiForWelcomeMessage = true;
    public bool useUiForMaintenance = true;

	private bool isQuit;

	public static HSPUnityPluginController Instance { get; private set; }

	/// <summary>
	/// Both static helpers act on the Instance's game object, so they throw if called before Awake
	/// has run or after OnDestroy has cleared Instance.
	/// </summary>
	public static void AddComponent<T>() where T : Component
	{
		Instance.gameObject.AddComponent<T>();
	}

	public static T GetComponent<T>()
	{
		return Instance.gameObject.GetComponent<T>();
	}

	void Awake ()
	{
		// Later instances return here and leave Instance and the plugin settings untouched; they
		// are not destroyed.
		if (Instance != null) {
			return;
		}
		Instance = this;
		
		HSPUnityPlugin.ObjectName = name;

        HSPUnityPlugin.GameNo = 10468;
        HSPUnityPlugin.GameId = "YOUR_GAME_ID";
        HSPUnityPlugin.GameVersion = Application.version;
		HSPUnityPlugin.ServiceZone = HSPLaunchingZoneType.REAL_TOAST;
		HSPUnityPlugin.LogLevel = logLevel;
		HSPUnityPlugin.AndroidMarket = androidMarket;
		HSPUnityPlugin.IOSMarket = iosMarket;
		HSPUnityPlugin.UseUiForVersionCheck = useUiForVersionCheck;
		HSPUnityPlugin.UseUiForWelcomeMessage = useUiForWelcomeMessage;
        HSPUnityPlugin.UseUiForMaintenance = useUiForMaintenance;
		// The callback manager lives on the same object whose name was just stored as ObjectName.
		gameObject.AddComponent<HSPCallbackManager>();
	}
	
	void OnApplicationPause(bool pause)
	{
		// Only a pause, not a resume, is sent to native code, and only while logged in.
		if (pause && HspCoreImpl.Instance.IsLoggedIn) {
			HspNativeBridge.CoreCall ((int)MessageCoreSync.APP_PAUSE);
		}
	}

	void OnApplicationQuit()
	{
		isQuit = true;
	}

	void OnDestroy()
	{
		if (Instance == this) {
			Instance = null;
		}
		if (isQuit) {
			return;
		}
	}
}
