/*
 * Writes messages through Debug.Log under a timestamp header, and while enabled also listens to
 * every Unity log message.
 */
using UnityEngine;
using System;
using System.Text;

namespace TalsaRa
{ 
	public class SimpleLogger : MonoBehaviourSingleton<SimpleLogger>
	{	
		public void OnEnable ()
		{
			Application.logMessageReceived += HandleLog;
		}
		public void OnDisable ()
		{
			Application.logMessageReceived -= HandleLog;
		}

		void HandleLog(string logString, string stackTrace, LogType type)
		{
			string log = DateTime.UtcNow.ToString("HH:mm:ss") + " " + type.ToString() + " :\t" + logString;

			if(type != LogType.Log)
			{
				log += ("\n\tstackTrace :\n" + stackTrace);
			}
		}
		
		private void _Log(object message)
		{
			StringBuilder log = new StringBuilder();
			// The header line holds the current Unix time converted by TimeUtility, between "==="
			// markers, and the message follows on the next line.
			log.Append("=== ").Append(TimeUtility.ConvertUnixToJST(TimeUtility.GetLocalUnix()).ToString()).Append(" ===").AppendLine();
			log.Append(message);
			Debug.Log(log.ToString());
		}

		public static void Log(object message)
		{
			Instance._Log(message);
		}
	}
}
