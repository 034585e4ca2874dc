/*
 * Unity component that logs, then calls TorberelManager.start from Unity's Start callback.
 */
using UnityEngine;

namespace Torberel
{
	public class StartUp : MonoBehaviour
	{
		public StartUp ()
		{
		}

		void Start()
		{
			print ("Start()");
			TorberelManager.start ();
		}

		void Update()
		{
		}
	}
}
