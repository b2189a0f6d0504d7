// Stand-ins for the ad services (Unity Ads, StartApp, AdMob) and the game's Android activity: no ad is shown; the activity only logs what it is asked.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported => false;
		public static void Initialize(string gameId) { }
	}
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void init() { }
		public static void loadAd() { }
	}
}

public class AdmobAd
{
	static AdmobAd instance;
	public static AdmobAd Instance() => instance ??= new AdmobAd();
	public void LoadInterstitialAd(bool show) { }
}

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) { }
		public void Call(string methodName, params object[] args) => Debug.Log("Android activity: " + methodName);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
	}
}
