/*
 * Bridges the game to the Android activity: request methods call a same-named Java method on
 * UnityPlayer.currentActivity, and replies are taken by the matching ...Backcall methods. Those
 * methods store text for the about and service screens, forward the device id to Player, or settle
 * a payment in the Money message box. The lazy singleton lives on a persistent object, so one
 * instance serves every scene. Update maps the Escape key to pausing a battle or exiting the game.
 */
using System.Security.Cryptography;
using System;
using UnityEngine;

public class LocalApi : MonoBehaviour {

    public string CachedServiceInfo;
    public string CachedAboutInfo;
    public string CachedGMPhoneInfo;

    // ------------ Singleton --------------
    private static LocalApi _Instance = null;
    public static LocalApi Instance
    {
        get
        {
            // Created on first access under a fixed name and kept across scene loads, so cached
            // info and callbacks survive level changes.
            if (_Instance == null)
            {
                GameObject tempGameObject = new GameObject("__LocalApi");

                DontDestroyOnLoad(tempGameObject);
                _Instance = tempGameObject.AddComponent<LocalApi>();
            }
            return _Instance;
        }
    }

    // Use this for initialization
    public void init()
    {
        getBaseInfo();
        getDeviceId();
    }

    protected void OnDestroy()
    {
        // Only the live instance clears the static, so destroying a second copy leaves the
        // singleton in place.
        if (this == _Instance)
        {
            _Instance = null;
        }
    }

    public void getBaseInfo()
    {
		getAbout();
        getGMInfo();
        getGMPhoneInfo();
    }

	public void pay(MsgMoney.ChargeType type)
	{
		invokeAndroidMethod("pay", (int)type);
	}
	
	public void payBackcall(string result){
		// The process is marked finished before parsing, so the box leaves its waiting state even
		// when the reply is malformed.
		MsgMoney msgCharge = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
		msgCharge.ProcessFinished();
		
		try
		{
			// The reply is "flag;type": "true;2" charges type 2, while "false" cancels; a parse
			// error is only logged.
			string[] infos = result.Split(';');
			bool paied = bool.Parse(infos[0]);
			
			if(paied)
			{
				msgCharge.DoCharge((MsgMoney.ChargeType)int.Parse(infos[1]));
			}
			else
			{
				msgCharge.OnCancelClicked();
			}
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.StackTrace);
		}
	}

    public void getNetWorkFlowDesc()
    {
        invokeAndroidMethod("getNetWorkFlowDesc");
    }

    public void getNetWorkFlowDescBackcall(string result)
    {
      
    }

    public void getAbout()
    {
        invokeAndroidMethod("getAbout");
    }
    
    public void getAboutBackcall(string result)
    {
        CachedAboutInfo = result;
    }

    public void getGMInfo()
    {
        invokeAndroidMethod("getGMInfo");
    }

    public void getGMInfoBackcall(string result)
    {
        CachedServiceInfo = result;
    }

    public void getGMPhoneInfo()
    {
        invokeAndroidMethod("getGMPhoneInfo");
    }

    public void getGMPhoneInfoBackcall(string result)
    {
        CachedGMPhoneInfo = result;
    }

    public bool needShowMoreGameButton()
    {
       return invokeAndroidMethod<bool>("needShowMoreGameButton");
    }

    public void showMoreGame()
    {
        invokeAndroidMethod("showMoreGame");
    }

    public void exitGame()
    {
        invokeAndroidMethod("exitGame");
    }

	public void getDeviceId()
	{
		invokeAndroidMethod("getDeviceId");
	}
	
	public void getDeviceIdBackcall(string result)
	{
		Player.Instance.OnGetDeviceIdCallback(result);
	}

    public void sendStatisticsData(string name, int id, bool passed = false)
    {
        invokeAndroidMethod("sendStatisticsData", name, id, passed);
    }

    public static void invokeAndroidMethod(string methodName, params object[] args)
	{
		// Each call fetches the current activity and disposes both Java references afterwards;
		// args are passed in order and must match the Java method's signature.
		using(AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject current_activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				current_activity.Call(methodName,args);
			}	
		}
	}
	
	
	/// <summary>
	/// Same lookup as the void overload, but returns the Java result converted to T.
	/// </summary>
	public static T invokeAndroidMethod<T>(string methodName, params object[] args)
	{
		using(AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject current_activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return current_activity.Call<T>(methodName,args);
			}	
		}
	}

    // Update is called once per frame
	
    void Update()
    {
        // Escape is ignored while UIFirstLoadManager.canExit is false. In scenes named M_00..., a
        // pending tutorial level blocks it and a battle UI pauses instead of exiting; elsewhere
        // the game exits.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!UIFirstLoadManager.canExit)
            {
                return;
            }

            if(Application.loadedLevelName.StartsWith("M_00"))
            {
                if(NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
                {
                    return;
                }

                if(UIBattleManager.Instance != null)
                {
                    UIBattleManager.Instance.OnPauseClick();
                }
                else
                {
                    exitGame();
                }
            }
            else
            {
                exitGame();
            }
        }
    }
}
