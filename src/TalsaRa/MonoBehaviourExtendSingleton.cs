/*
 * The same single-instance rule as MonoBehaviourSingleton, on top of MonoBehaviourExtend.
 */
using UnityEngine;

namespace TalsaRa
{
	/// <summary>
	/// Awake decides which component of type T holds the static slot and OnDestroy frees it, while
	/// Instance finds or creates one on demand.
	/// </summary>
	public class MonoBehaviourExtendSingleton<T> : MonoBehaviourExtend where T : MonoBehaviourExtend
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
					{
						// The result is not stored here; Awake, which Unity runs during
						// AddComponent, fills _instance when T derives from this class.
						new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		protected void Awake()
		{
			if (_instance != null && _instance != this)
			{
				// Only the duplicate component is removed; its GameObject stays.
				Destroy(this);
				return;
			}
			_instance = this as T;
			OnAwake();
		}

		protected virtual void OnAwake()
		{
		}

		protected virtual void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
