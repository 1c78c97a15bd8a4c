using UnityEngine;

/// <summary>
/// Compares the hashCode of the app's first package signature with two stored constants.
/// </summary>
public class SignatureVerify
{
		internal static int myHash;
		/// <summary>
		/// the signature's hashCode
		/// </summary>
		private const int HASH_SIGN = -49852205;
		private const int HASH_DEBUG = 1765204456;
		
		/// <summary>
		/// if the signature is correct
		/// </summary>
		/// <returns>a bool value</returns>
		public static bool IsCorrect ()
		{
				// Non-Android platforms always pass.
				if (Application.platform == RuntimePlatform.Android) {
						// get the current activity object
						AndroidJavaClass unityplayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = unityplayer.GetStatic<AndroidJavaObject> ("currentActivity");
						// call activity's getPackageManager() method, and call pm's getPackageInfo() method to get object 
						AndroidJavaObject packageManager = jo.Call<AndroidJavaObject> ("getPackageManager");	
						// call activity's getPackageName() method,get package
						string packageName = jo.Call<string> ("getPackageName");
						// call pm's getPackageInfo() method, get return's signatures
						AndroidJavaObject[] signatures = packageManager.Call<AndroidJavaObject> ("getPackageInfo", packageName, 64).Get<AndroidJavaObject[]> ("signatures");
						// Only the first signature is checked. A missing or empty array fails.
						if (signatures != null && signatures.Length != 0) {
								int hashcode = signatures [0].Call<int> ("hashCode");
								// Stored whether or not it matches, so the observed value stays
								// readable through myHash.
								myHash = hashcode;
								return ((hashcode == HASH_SIGN || hashcode == HASH_DEBUG));
						}
						return false;
				} else {
						return true;
				}
		}
}
