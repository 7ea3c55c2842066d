/*
 * Implements the Java delegate interface named in the base constructor and passes each permission
 * result message on to the wrapper singleton.
 */
using UnityEngine;
using System.Reflection;


class NoPSDKAndroidPermissionsWrapperDelegate: AndroidJavaProxy
{

	public NoPSDKAndroidPermissionsWrapperDelegate() : base("com.tabtale.publishingsdk.core.utils.permissions.AndroidPermissionsWrapperDelegate") {}

	//Invoked on request results
	public void onRequestPermissionsResult(string message)
	{
		// Finds the non-public method by name through reflection; if it is not found, the message
		// is dropped.
		MethodInfo mi = NoPSDKAndroidPermissionsWrapper.Instance.GetType().GetMethod("OnRequestPermissionsResult", BindingFlags.Instance | BindingFlags.NonPublic);
		if (mi != null)
		{
			mi.Invoke(NoPSDKAndroidPermissionsWrapper.Instance, new object[] { message });
		}
	}

}
