/*
 * Static properties return fixed version strings for the plugin and the iOS and Android SDKs.
 */
using UnityEngine;

namespace Torberel.Unity
{
	public class TorberelSdkVersion
	{
		public TorberelSdkVersion ()
		{
		}

		public static string PluginVersion
		{
			get
			{
				return "1.0.1";		
			}
		}

		public static string IosSdkVersion
		{
			get
			{
				return "2.0.1";		
			}
		}

		public static string AndroidSdkVersion
		{
			get
			{
				// Four-part string, unlike the three-part plugin and iOS versions.
				return "2.3.0.0";		
			}
		}
	}
}
