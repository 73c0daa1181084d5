/*
 * Wraps Unity's GetComponent family so that a null or destroyed GameObject or Component, or a null
 * Type, yields null, an empty array or an untouched list instead of an exception. Each GameObject
 * overload checks its arguments and forwards to the matching Unity method. Each Component overload
 * first turns the component into its GameObject through GetGameObjectSafe, then calls the
 * GameObject overload of the same shape. Generic overloads either cast the result of the
 * Type-based overload or call Unity's generic method directly after a null check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TalsaRa
{
	public static class GameObjectGetComponentExtension
	{

		//-----------------------------------------
		// private
		//-----------------------------------------

		private static bool _IsValidArguments(GameObject go, Type type)
		{
			// Uses Unity's overloaded == on go, so a destroyed object fails the check as well as a
			// null reference.
			return go != null && type != null;
		}

		private static GameObject GetGameObjectSafe(this Component component)
		{
			// A null or destroyed component maps to null, which the GameObject overloads then
			// treat as invalid input, so the Component overloads need no checks of their own.
			return component != null ? component.gameObject : null;
		}

		//-----------------------------------------
		// GameObject
		//-----------------------------------------

		public static Component GetComponentSafe(this	GameObject go, string componentName) {
			// Only go is checked; componentName is passed to Unity as given.
			return go != null ? go.GetComponent(componentName) : null;
		}

		/// <summary>
		/// 引数にnullを渡しても例外が発生しない。
		/// </summary>
		/// <returns>The component safe.</returns>
		/// <param name="go">Go.</param>
		/// <param name="type">Type.</param>
		public static Component GetComponentSafe(this GameObject go, Type type)
		{
			return _IsValidArguments(go, type) ? go.GetComponent(type) : null;
		}

		/// <summary>
		/// 引数にnullを渡しても例外が発生しない。
		/// </summary>
		/// <returns>The component safe.</returns>
		/// <param name="go">Go.</param>
		/// <param name="type">Type.</param>
		public static T GetComponentSafe<T>(this GameObject go) where T : Component
		{
			// Casting null to T gives null, so a missing component or invalid go returns null
			// rather than throwing.
			return (T)GetComponentSafe(go, typeof(T));
		}

		public static Component GetComponentInChildrenSafe(this GameObject go, Type type)
		{
			return _IsValidArguments(go, type) ? go.GetComponentInChildren(type) : null;
		}

		public static T GetComponentInChildrenSafe<T>(this GameObject go) where T : Component
		{
			return (T)GetComponentInChildrenSafe(go, typeof(T));
		}

		public static Component GetComponentInParentSafe(this GameObject go, Type type)
		{
			return _IsValidArguments(go, type) ? go.GetComponentInParent(type) : null;
		}

		public static T GetComponentInParentSafe<T>(this GameObject go) where T : Component
		{
			return (T)GetComponentInParentSafe(go, typeof(T));
		}

		public static Component[] GetComponentsSafe(this GameObject go, Type type)
		{
			// Returns a new empty array on invalid input, so callers can loop over the result
			// without a null check.
			return _IsValidArguments(go, type) ? go.GetComponents(type) : new Component[0];
		}

		public static T[] GetComponentsSafe<T>(this GameObject go) where T : Component
		{
			// The type comes from T, so only go needs checking here.
			return go != null ? go.GetComponents<T>() : new T[0];
		}

		public static void GetComponentsSafe(this GameObject go, Type type, List<Component> results)
		{
			if(_IsValidArguments(go, type)) {
				// Unity fills the caller's list; on invalid input the list is left as it was, not
				// cleared, so entries from an earlier call remain.
				go.GetComponents(type, results);
			}
		}

		public static void GetComponentsSafe<T>(this GameObject go, List<T> results) where T : Component
		{
			if(go != null) {
				go.GetComponents(results);
			}
		}

		public static Component[] GetComponentsInChildrenSafe(this GameObject go, Type type, bool includeInactive = false)
		{
			// includeInactive defaults to false, so components on inactive children are skipped
			// unless asked for.
			return _IsValidArguments(go, type) ? go.GetComponentsInChildren(type, includeInactive) : new Component[0];
		}

		public static T[] GetComponentsInChildrenSafe<T>(this GameObject go, bool includeInactive = false) where T : Component
		{
			return go != null ? go.GetComponentsInChildren<T>(includeInactive) : new T[0];
		}

		public static void GetComponentsInChildrenSafe<T>(this GameObject go, bool includeInactive, List<T> results) where T : Component
		{
			if(go != null) {
				go.GetComponentsInChildren(includeInactive, results);
			}
		}

		public static Component[] GetComponentsInParentSafe(this GameObject go, Type type, bool includeInactive = false)
		{
			// Same fallback as the children variant: a new empty array when go or type is invalid.
			return _IsValidArguments(go, type) ? go.GetComponentsInParent(type, includeInactive) : new Component[0];
		}

		public static T[] GetComponentsInParentSafe<T>(this GameObject go, bool includeInactive = false) where T : Component
		{
			return go != null ? go.GetComponentsInParent<T>(includeInactive) : new T[0];
		}

		public static void GetComponentsInParentSafe<T>(this GameObject go, bool includeInactive, List<T> results) where T : Component
		{
			if(go != null) {
				go.GetComponentsInParent(includeInactive, results);
			}
		}

		//-----------------------------------------
		// Component
		//-----------------------------------------

		public static Component GetComponentSafe(this Component component, string componentName) {
			// Forwards to the string overload on the component's GameObject; a null component
			// reaches it as a null go and returns null.
			return GetComponentSafe(GetGameObjectSafe(component), componentName);
		}

		public static Component GetComponentSafe(this Component component, Type type)
		{
			return GetComponentSafe(GetGameObjectSafe(component), type);
		}

		public static T GetComponentSafe<T>(this Component component) where T : Component
		{
			// Calls the generic GameObject overload, which casts the Type-based result.
			return GetComponentSafe<T>(GetGameObjectSafe(component));
		}

		public static Component GetComponentInChildrenSafe(this Component component, Type type)
		{
			return GetComponentInChildrenSafe(GetGameObjectSafe(component), type);
		}

		public static T GetComponentInChildrenSafe<T>(this Component component) where T : Component
		{
			return GetComponentInChildrenSafe<T>(GetGameObjectSafe(component));
		}

		public static Component GetComponentInParentSafe(this Component component, Type type)
		{
			return GetComponentInParentSafe(GetGameObjectSafe(component), type);
		}

		public static T GetComponentInParentSafe<T>(this Component component) where T : Component
		{
			return GetComponentInParentSafe<T>(GetGameObjectSafe(component));
		}

		public static Component[] GetComponentsSafe(this Component component, Type type)
		{
			// A null component yields an empty array through the GameObject overload's fallback.
			return GetComponentsSafe(GetGameObjectSafe(component), type);
		}

		public static T[] GetComponentsSafe<T>(this Component component) where T : Component
		{
			return GetComponentsSafe<T>(GetGameObjectSafe(component));
		}

		public static void GetComponentsSafe(this Component component, Type type, List<Component> results)
		{
			// With a null component the results list is left untouched.
			GetComponentsSafe(GetGameObjectSafe(component), type, results);
		}

		public static void GetComponentsSafe<T>(this Component component, List<T> results) where T : Component
		{
			GetComponentsSafe<T>(GetGameObjectSafe(component), results);
		}

		public static Component[] GetComponentsInChildrenSafe(this Component component, Type type, bool includeInactive = false)
		{
			// includeInactive is passed through unchanged, keeping the same default of false.
			return GetComponentsInChildrenSafe(GetGameObjectSafe(component), type, includeInactive);
		}

		public static T[] GetComponentsInChildrenSafe<T>(this Component component, bool includeInactive = false) where T : Component
		{
			return GetComponentsInChildrenSafe<T>(GetGameObjectSafe(component), includeInactive);
		}

		public static void GetComponentsInChildrenSafe<T>(this Component component, bool includeInactive, List<T> results) where T : Component
		{
			GetComponentsInChildrenSafe<T>(GetGameObjectSafe(component), includeInactive, results);
		}

		public static Component[] GetComponentsInParentSafe(this Component component, Type type, bool includeInactive = false)
		{
			return GetComponentsInParentSafe(GetGameObjectSafe(component), type, includeInactive);
		}

		public static T[] GetComponentsInParentSafe<T>(this Component component, bool includeInactive = false) where T : Component
		{
			return GetComponentsInParentSafe<T>(GetGameObjectSafe(component), includeInactive);
		}

		public static void GetComponentsInParentSafe<T>(this Component component, bool includeInactive, List<T> results) where T : Component
		{
			// Last of the Component forwards; like the others it adds no checks beyond
			// GetGameObjectSafe.
			GetComponentsInParentSafe<T>(GetGameObjectSafe(component), includeInactive, results);
		}
	}
}
