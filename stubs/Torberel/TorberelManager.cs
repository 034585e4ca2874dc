// Stand-in for the Torberel SDK's bridge to its native Android and iOS SDK, which can't run here.
// It is compiled with the game (src/Game.csproj), where TorberelSdkVersion stands.
using Torberel.Unity;
using UnityEngine;

namespace Torberel
{
	public static class TorberelManager
	{
		public static void start()
		{
			Debug.Log("Torberel SDK started: plugin " + TorberelSdkVersion.PluginVersion + ", Android SDK "
				+ TorberelSdkVersion.AndroidSdkVersion + ", iOS SDK " + TorberelSdkVersion.IosSdkVersion);
		}
	}
}
