/*
 * Runs an action after a delay, in scaled or real time, as a coroutine on a given MonoBehaviour,
 * and lets callers cancel it by id. Each scheduled call gets a fresh id stored in a shared set.
 * When the wait ends, the coroutine runs the action only if its id is still there, and removes it
 * first. Cancelling or resetting only removes ids, so waiting coroutines keep running but skip
 * their action.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TalsaRa.InvokeExtension;

namespace TalsaRa
{
	/// <summary>
	/// 指定した時間経過後に内部関数を呼ぶ機能を提供する。
	/// </summary>
	public class DelayCaller : MonoBehaviourExtendSingleton<DelayCaller>
	{
		private readonly HashSet<int> _callIds = new HashSet<int>();
		/// <summary>
		/// Incremented before each use, so the first id handed out is int.MinValue + 1.
		/// </summary>
		private int _lastCallId = int.MinValue;

		/// <summary>
		/// 指定した時間経過後に内部関数を呼びます。
		/// 内部でMonoBehaviourExtendSingletonを実行するため、
		/// 開始時と終了時の制限を受けます。
		/// </summary>
		/// <param name="delay"></param>
		/// <param name="action"></param>
		public static int? DelayCall(float delay, Action action)
		{
			return DelayCall(Instance, delay, action);
		}

		/// <summary>
		/// 指定した時間経過後に内部関数を呼びます。
		/// 内部でMonoBehaviourExtendSingletonを実行するため、
		/// </summary>
		/// <param name="executor">Executor.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="action">Action.</param>
		public static int? DelayCall(MonoBehaviour executor, float delay, Action action)
		{
			return Instance._DelayCall(executor, false, delay, action);
		}

		/// <summary>
		/// 指定した時間経過後に内部関数を呼びます。
		/// Time.timeScaleによる影響を受けないため、一時停止中はこちらを使用する必要があります。
		/// 内部でMonoBehaviourExtendSingletonを実行するため、
		/// 開始時と終了時の制限を受けます。
		/// </summary>
		/// <param name="delay"></param>
		/// <param name="action"></param>
		public static int? DelayCallRealtime(float delay, Action action)
		{
			return DelayCallRealtime(Instance, delay, action);
		}

		/// <summary>
		/// 指定した時間経過後に内部関数を呼びます。
		/// Time.timeScaleによる影響を受けないため、一時停止中はこちらを使用する必要があります。
		/// </summary>
		/// <param name="executor">Executor.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="action">Action.</param>
		public static int? DelayCallRealtime(MonoBehaviour executor, float delay, Action action)
		{
			return Instance._DelayCall(executor, true, delay, action);
		}

		public static void CancelCall(int? callId)
		{
			Instance._CancelCall(callId);
		}

		/// <summary>
		/// すべてのコールをキャンセルする
		/// </summary>
		public static void Reset()
		{
			Instance._Reset();
		}

		#region private

		private int? _DelayCall(MonoBehaviour executor, bool isRealtime, float delay, Action action)
		{
			if (executor == null)
			{
				Debug.LogError("DelayCaller._DelayCall : executor == null");
				return null;
			}

			if (action == null) 
			{
				Debug.LogError("DelayCaller._DelayCall : action == null");
				return null;
			}

			++_lastCallId;

			if (isRealtime)
			{
				executor.StartCoroutine(_DelayCallCoroutine(new WaitForSecondsRealtime(delay), action, _lastCallId));
			}
			else
			{
				executor.StartCoroutine(_DelayCallCoroutine(new WaitForSeconds(delay), action, _lastCallId));
			}


			// If the executor is inactive, its id is not registered and null is returned, so the
			// coroutine, if it resumes, finds no id and skips the action.
			if (!executor.gameObject.activeInHierarchy)
				return null;

			_callIds.Add(_lastCallId);
			return _lastCallId;
		}

		private void _CancelCall(int? callId)
		{
			if (callId == null)
				return;

			// Removing an id that already ran or was cancelled does nothing.
			_callIds.Remove(callId.Value);
		}

		private IEnumerator _DelayCallCoroutine<T>(T waiting, Action action, int callId)
		{
			yield return waiting;

			if (!_callIds.Contains(callId)) // すでに CancelCall でキャンセルされてた
				yield break;
			// Removed before the action runs, so cancelling this id from inside the action has no
			// effect.
			_callIds.Remove(callId);

			action.InvokeSafe();
		}

		private void _Reset()
		{
			_callIds.Clear();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Clearing after base teardown makes every coroutine still waiting on this instance's
			// set skip its action.
			_Reset();
		}

		#endregion
	}
}
