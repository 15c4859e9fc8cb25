/*
 * Wraps static calls on an Android Java class, reached through Unity's JNI bridge, behind one
 * lazily created instance. init must run first: it binds sdkClass, sends the keys, ad unit IDs and
 * flags, and then calls OnC with the current activity. Each public method after it forwards to a
 * static Java method. Each one does nothing while sdkClass is null, so calls made before init, or
 * after a failed init, are silently dropped.
 */
using System;
using UnityEngine;

public class UnityFacade {
	private UnityFacade() {
		
	}

    private const string uk = "YOUR_UK_APP_KEY";
    private const string ruk = "YOUR_RUK_APP_KEY";
    private const string bid = "YOUR_BANNER_AD_UNIT_ID";
    private const string iid = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private const string rbid = "YOUR_R_BANNER_AD_UNIT_ID";
    private const string riid = "YOUR_R_INTERSTITIAL_AD_UNIT_ID";
	
    /// <summary>
    /// These hold the same text as rbid and riid, so SetR2AI receives the same pair as SetRAI.
    /// </summary>
    private const string r2bid = "YOUR_R_BANNER_AD_UNIT_ID";
    private const string r2iid = "YOUR_R_INTERSTITIAL_AD_UNIT_ID";
	
	private AndroidJavaClass sdkClass;
	
	private static UnityFacade _instance = null;
	
	/// <summary>
	/// Creates the instance on the first call and returns that same object on every later call.
	/// </summary>
	public static UnityFacade instance() {
		if(_instance == null) {
			_instance = new UnityFacade();
		}
		return _instance;
	}

	/// <summary>
	/// 初始化 
	/// </summary>
	public void init() {

		if(hasInit) {
			return;
		}
		// The flag is set before the try, so a failed init is never retried: later calls return
		// here while sdkClass stays null.
		hasInit = true;
		
		try {
			// Throws if the Java class cannot be found, which lands in the catch below.
			sdkClass = new AndroidJavaClass("com.GameSDK.GameFacade");
			if(sdkClass != null) {
				// The using blocks release both Java references once the calls inside have
				// finished.
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						// All configuration calls run after sdkClass is assigned, so their null
						// checks pass, and they are sent before OnC.
						setR2R(-1);
						setUK();
						setRUK();
						setAI();
						setRAI();
						setR2AI();
						setNotUsecb();
						
						
						// The float is boxed and passed to the Java method together with the
						// activity object.
						sdkClass.CallStatic("OnC", new object[]{jo, 0.35f});
					}				
				}
			}
		} catch(System.Exception e) {
			// Resetting to null turns every forwarding method into a no-op.
			sdkClass = null;
			Debug.LogError("GameFacade.init FAILED, msg as follow:");
			// Only the stack trace is logged, not the exception message.
			Debug.LogError(e.StackTrace);
		}
	}
	
	/// <summary>
	/// Static, so it is shared across instances, although the private constructor allows only the
	/// singleton.
	/// </summary>
	private static bool hasInit = false; 

	/// <summary>
	/// 退出
	/// </summary>
	public void quit() {
		if(sdkClass != null) {
			sdkClass.CallStatic("showQuitDialog");
		}
	}
	
	/// <summary>
	/// 暂停
	/// </summary>
	public void onPause() {
		if(sdkClass != null) {
			sdkClass.CallStatic("onPause");
		}		
	}
	
	/// <summary>
	/// 恢復
	/// </summary>
	public void onResume() {
		if(sdkClass != null) {
			sdkClass.CallStatic("onResume");
		}
	}
	
	/// <summary>
	/// 销毁, 清理内存
	/// </summary>
	public void onDestroy() {
		if(sdkClass != null) {
			sdkClass.CallStatic("destroyAds");
		}
	}
	
	/// <summary>
	/// 显示Toast
	/// </summary>
	/// <param name='msg'>
	/// Message.
	/// </param>
	public void toast(string msg) {
		if(sdkClass != null) {
            sdkClass.CallStatic("toast", new object[] {msg});
		}		
	}
    public void doBilling(int billingId)
    {
        if (sdkClass != null)
        {
            // Forwards to the Java method named testDoBilling, passing the id as a boxed int.
            sdkClass.CallStatic("testDoBilling", new object[] { billingId });
        }
        
    }
	/// <summary>
	/// The values run row by row across a 3×3 grid: row = value / 3 and column = value % 3, so
	/// Middle_Bottom (7) gives row 2, column 1.
	/// </summary>
	public enum BannerPos {
		Left_Top = 0,
		Middle_Top = 1,
		Right_Top = 2,
		Left_Middle = 3,
		Middle_Middle = 4,
		Right_Middle = 5,
		Left_Bottom = 6,
		Middle_Bottom = 7,
		Right_Bottom = 8,
	}
	
	/// <summary>
	/// 显示Banner
	/// </summary>
	/// <param name='pos'>
	/// Position
	/// </param>
	public void showBanner(BannerPos pos) {
		if(sdkClass != null) {
			// The enum is cast so that the Java side receives a plain int.
			sdkClass.CallStatic("showBanner", new object[] {(int) pos});
		}
	}
	
	/// <summary>
	/// 显示插屏
	/// </summary>
	public void showInterstitial() {
		if(sdkClass != null) {
			sdkClass.CallStatic("showInterstitial");
		}
	}

    /// <summary>
    /// 显示插屏
    /// </summary>
    /// <param name='rate'>
    /// Rate
    /// </param>
    public void showInterstitial(float rate)
    {
        if (sdkClass != null)
        {
            // This overload calls the same Java method name as the one above, but adds a float
            // argument.
            sdkClass.CallStatic("showInterstitial", new object[] { rate });
        }
    }

	/// <summary>
	/// 隐藏Banner
	/// </summary>
	public void hideBanner() {
		if(sdkClass != null) {
			sdkClass.CallStatic("hideBanner");
		}
	}
    /// <summary>
    /// 设置r2r开关比例
    /// </summary>
    /// <param name="rate"></param>
    public void setR2R(float rate)
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetR2R", new object[] { rate });
        }
    }
    /// <summary>
    /// 设置UK
    /// </summary>
    public void setUK()
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetUK", new object[] { uk });
        }
    }
    /// <summary>
    /// 设置RUK
    /// </summary>
    public void setRUK()
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetRUK", new object[] { ruk });
        }
    }
    /// <summary>
    /// 设置AI
    /// </summary>
    public void setAI()
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetAI", new object[] { bid, iid });
        }
    }
    /// <summary>
    /// 设置RAI
    /// </summary>
    public void setRAI()
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetRAI", new object[] { rbid, riid});
        }
    }
    /// <summary>
    /// 设置R2AI
    /// </summary>
    public void setR2AI()
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetR2AI", new object[] { r2bid, r2iid });
        }
    }
    /// <summary>
    /// 设置使用cb请求广告
    /// </summary>
    public void setUsecb()
    {
        if (sdkClass != null)
        {
            // init calls setNotUsecb, so the default is the opposite of this setter until it is
            // called.
            sdkClass.CallStatic("SetUsecb");
        }
    }
    /// <summary>
    /// 设置不使用cb请求广告
    /// </summary>
    public void setNotUsecb()
    {
        if (sdkClass != null)
        {
            sdkClass.CallStatic("SetNotUsecb");
        }
    }
}
