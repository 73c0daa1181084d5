/*
 * Chooses a quality level once at startup and keeps it for the session; the object survives scene
 * loads.
 */
using UnityEngine;

namespace TalsaRa
{ 
	public class QualityManager : MonoBehaviourExtendSingleton<QualityManager>
	{
		public Quality _executeLevel;

		protected override void OnAwake ()
		{
			DontDestroyOnLoad (gameObject);

			SetQualityMaxDevice(QualityMaxDeviceType.IPHONE_5);
		}

        public static void SetQualityMaxDevice(QualityMaxDeviceType type)
		{
			Instance._executeLevel = GetQualityLevel(type);	
		}

		public static Quality QualityLevel
		{
			get { return Instance._executeLevel; }
		}

		public static Quality GetQualityLevel(QualityMaxDeviceType type)
		{
			switch (type)
			{
				case QualityMaxDeviceType.IPHONE_5:
					return GetQualityLeveliPhone5();
			}

			// Any device type without its own case gets HIGH.
			return Quality.HIGH;
		}

		private static Quality GetQualityLeveliPhone5()
		{
			// OSのバージョン情報を取得
			string osInfo = SystemInfo.operatingSystem;
			int apiIndex = osInfo.IndexOf("API-");
			// An OS string without an API level, as on iOS, gets HIGH like a device type without
			// its own case.
			if (apiIndex < 0)
			{
				return Quality.HIGH;
			}
			// Reads the two characters after "API-" in the OS string; "API-15" gives 15, which
			// falls in the MEDIUM range of 11 to 17.
			int version = int.Parse(osInfo.Substring(apiIndex + 4, 2));

			if (version < 11)
			{
				return Quality.LOW;
			}
			else if (version < 18)
			{
				return Quality.MEDIUM;
			}
			else
			{
				return Quality.HIGH;
			}
		}
	}
}
