/*
 * Bridges Unity and the Android activity. A single persistent instance calls the activity's Init
 * on Awake and reads a registration id from it lazily. OnGCMReceive parses incoming message
 * strings as JSON and reacts by type. getHeight compares the screen height with the visible window
 * frame.
 */
using UnityEngine;
using SimpleJSON;

public class AndroidManager : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later duplicates destroy themselves, so this points to
	/// the surviving object.
	/// </summary>
	public static AndroidManager instance;
	
	AndroidJavaObject curActivity;
	public string regId
	{
		get
		{
			// While the cached id is empty, every read asks the activity again, so an activity
			// that keeps returning an empty string is queried on each access.
			if( _regId.Length == 0)
			{
				loadRegistryId();
			}
			return _regId;
		}
		set
		{
			_regId = value;
		}
	}

	string _regId = "";

	void Awake()
	{
		if( instance == null)
		{
			
			DontDestroyOnLoad(gameObject);
			instance = this;
		}else if( instance != this)
		{
			Destroy(gameObject);
			// Returning here keeps a duplicate from calling the activity's Init a second time.
			return;
		}
		Debug.Log("Android Init");

		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		curActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        curActivity.Call("Init");
    }


	void Start()
	{
       
    }

	public void loadRegistryId()
	{
		_regId = curActivity.Call<string>("GetRegId");
		Debug.Log ("regiD : " + _regId);
	}

	/// <summary>
	/// Expects a JSON string with type, title, text and ticker keys; a type matched by none of the
	/// cases below is only logged.
	/// </summary>
	public void OnGCMReceive(string str)
	{
        Debug.Log("OnGCMReceive : " + str);
        JSONNode data = JSONNode.Parse(str);
        string type = data["type"];
        string title = data["title"];
        string text = data["text"];
        string ticker = data["ticker"];
        Debug.Log(type + " : " + text);
        
        switch (type)
        {
            case "noti":
                GameObject obj = GameObject.Find("SEPlayer");
                if (obj != null)
                {
                    SEPlayer seObj = obj.GetComponent<SEPlayer>();
                    seObj.play((int)SFX.Noti);
                }
                break;
            case "msgJack":
                string msg = Lang.Instance.getValue("JackpotBroad1") + text + Lang.Instance.getValue("JackpotBroad2");
                break;
            case "msgRenew":
                WebProtocolManager.Instance.GetMyInfo();
                break;
        }

	}



    public int getHeight()
    {
        using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject View = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Get<AndroidJavaObject>("mUnityPlayer").Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject Rct = new AndroidJavaObject("android.graphics.Rect"))
            {
                View.Call("getWindowVisibleDisplayFrame", Rct);
                // Pixels of the screen outside the visible frame, e.g. a 1920 screen height and a
                // 1200-tall visible frame give 720.
                int height = Screen.height - Rct.Call<int>("height");
                return height;
            }
        }
    }
}
