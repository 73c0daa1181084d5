/*
 * A base MonoBehaviour with shortcuts for its own Transform and GameObject, plus static helpers
 * for any GameObject or component. Instance members read and write single axes of local position,
 * rotation and scale, reparent while keeping local values, and set a layer down a hierarchy. They
 * also search parents for a component, copy components, and forward GetComponent-style calls
 * through gameObjectSafe to same-named methods on the GameObject. Static members fetch or add
 * components, toggle activity and destroy objects, ignoring null input. The ref-taking destroy
 * helpers also clear the caller's variable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace TalsaRa
{
	public class MonoBehaviourExtend : MonoBehaviour
	{
		#region 知らない人のメソッド
		/// <summary>
		/// The name is resolved with Type.GetType, so types outside this assembly and the core
		/// library need an assembly-qualified name. An empty or unknown name returns null. The type
		/// needs a public parameterless constructor, and a type that is not a T makes the cast
		/// throw.
		/// </summary>
		public T ActivatorCreateInstance<T>(string className) where T : class
		{
			if(string.IsNullOrEmpty(className))
				return null;

			Type t = Type.GetType(className);
			if(t != null)
			{
				object obj = Activator.CreateInstance(t);
				if(obj != null)
					return (T)obj;
			}
			return null;
		}

		#endregion


		// GameObjectのnull安全版ゲッター
		public GameObject gameObjectSafe { get { return (this != null ? this.gameObject : null); } }
		// Transformのnull安全版ゲッター
		public Transform transformSafe { get { return (this != null ? this.transform : null); } }

		/// <summary>
		/// Vector3 is a struct, so one component of transform.localPosition cannot be changed in
		/// place. Each axis setter rebuilds the whole vector, reading the other two axes back
		/// unchanged.
		/// </summary>
		public float x
		{
			get { return transform.localPosition.x; }
			set { transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z); }
		}

		public float y
		{
			get { return transform.localPosition.y; }
			set { transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z); }
		}

		public float z
		{
			get { return transform.localPosition.z; }
			set { transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, value); }
		}

		/// <summary>
		/// localEulerAngles reads back in Unity's normalized 0 to 360 form, so setting anglesX to
		/// -30 reads back as 330.
		/// </summary>
		public float anglesX
		{
			get { return transform.localEulerAngles.x; }
			set { transform.localEulerAngles = new Vector3(value, transform.localEulerAngles.y, transform.localEulerAngles.z); }
		}
		public float anglesY
		{
			get { return transform.localEulerAngles.y; }
			set { transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, value, transform.localEulerAngles.z); }
		}
		public float anglesZ
		{
			get { return transform.localEulerAngles.z; }
			set { transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, value); }
		}

		public float scaleX
		{
			get { return transform.localScale.x; }
			set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
		}
		public float scaleY
		{
			get { return transform.localScale.y; }
			set { transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z); }
		}
		public float scaleZ
		{
			get { return transform.localScale.z; }
			set { transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, value); }
		}

		/// <summary>
		/// transform.localPositionを個別更新する - X
		/// </summary>
		/// <param name="x"></param>
		public void SetLocalPositionX(float x)
		{
			transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
		}

		/// <summary>
		/// transform.localPositionを個別更新する - Y
		/// </summary>
		/// <param name="y"></param>
		public void SetLocalPositionY(float y)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
		}

		/// <summary>
		/// transform.localPositionを個別更新する - Z
		/// </summary>
		/// <param name="z"></param>
		public void SetLocalPositionZ(float z)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
		}

		/// <summary>
		/// transform.localPositionを更新する
		/// </summary>
		/// <param name="pos">新しい位置</param>
		public void SetLocalPosition(Vector3 pos)
		{
			transform.localPosition = pos;
		}

		/// <summary>
		/// transform.localScaleを個別更新する - X
		/// </summary>
		/// <param name="x"></param>
		public void SetLocalScaleX(float x)
		{
			transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
		}

		/// <summary>
		/// transform.localScaleを個別更新する - Y
		/// </summary>
		/// <param name="y"></param>
		public void SetLocalScaleY(float y)
		{
			transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
		}

		/// <summary>
		/// transform.localScaleを個別更新する- Z
		/// </summary>
		/// <param name="z"></param>
		public void SetLocalScaleZ(float z)
		{
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z);
		}
		/// <summary>
		/// transform.localEulerAnglesを個別更新する - X
		/// </summary>
		/// <param name="x"></param>
		public void SetLocalEulerAnglesX(float x)
		{
			transform.localEulerAngles = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
		}

		/// <summary>
		/// transform.localEulerAnglesを個別更新する - Y
		/// </summary>
		/// <param name="y"></param>
		public void SetLocalEulerAnglesY(float y)
		{
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
		}

		/// <summary>
		/// transform.localEulerAnglesを個別更新する - Z
		/// </summary>
		/// <param name="z"></param>
		public void SetLocalEulerAnglesZ(float z)
		{
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
		}

		/// <summary>
		/// transform.localPositionを個別更新する
		/// </summary>
		public Vector3 localPosition
		{
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}
		/// <summary>
		/// transform.localscale
		/// </summary>
		public Vector3 localScale
		{
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}

		/// <summary>
		/// 回転を行う
		/// </summary>
		public Vector3 localEulerAngles
		{
			get { return transform.localEulerAngles; }
			set { transform.localEulerAngles = value; }
		}

		#region AddChild 系メソッド

		/// <summary>
		/// このプロパティのGameObjectを指定のオブジェクトに親子追加する
		/// </summary>
		/// <param name="child">親子関係にするオブジェクト</param>
		public void AddChildWithLocalTransform(GameObject child)
		{
			// Puts child under this GameObject while keeping the child's local position, rotation
			// and scale.
			AddChildWithLocalTransform(child, this.gameObject);
		}
		/// <summary>
		/// 指定されたオブジェクトを指定された親に追加する
		/// </summary>
		/// <param name="child">親子関係にするオブジェクト</param>
		public void AddChildWithLocalTransform(GameObject child, GameObject parent)
		{
			// Setting transform.parent keeps the child's world pose and rewrites its local values,
			// so they are saved first and restored afterwards. For example, local position (1,0,0)
			// under a parent at world (5,0,0), moved to a parent at the origin, would become
			// (6,0,0) and is set back to (1,0,0).
			Vector3 originalPos = child.transform.localPosition;
			Vector3 originalScale = child.transform.localScale;
			Quaternion originalRotation = child.transform.localRotation;
			child.transform.parent = parent.transform;
			child.transform.localScale = originalScale;
			child.transform.localPosition = originalPos;
			child.transform.localRotation = originalRotation;
		}

		/// <summary>
		/// このプロパティのGameObjectをの指定のオブジェクトに親子移動する
		/// </summary>
		/// <param name="parent">親子関係にするオブジェクト</param>
		public void MoveParentWithLocalTransform(GameObject parent)
		{
			// Moves this GameObject under parent with its local values unchanged.
			AddChildWithLocalTransform(this.gameObject, parent);
		}

		public void AddChild(GameObject child)
		{
			// Unlike AddChildWithLocalTransform, this keeps the child's world pose, so its local
			// values change.
			child.transform.parent = transform;
		}

		/// <summary>
		/// 指定のレイヤーを自分のオブジェクトにセット
		/// </summary>
		public void SetLayer(int layer)
		{
			SetLayer(this.gameObject, layer);
		}

		/// <summary>
		/// 指定したオブジェクトの子供含めて指定したレイヤーをセット
		/// </summary>
		public void SetLayer(GameObject root, int layer)
		{
			// Recurses through every descendant, inactive ones included, because enumerating a
			// Transform yields all of its children.
			root.layer = layer;
			foreach(Transform child in root.transform)
			{
				SetLayer(child.gameObject, layer);
			}
		}
		#endregion

		/// <summary>
		/// 対象のコンポーネントを検索する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>自分＆親までで見つからない場合はnull</returns>
		public T FindInParents<T>() where T : Component
		{
			return FindInParents<T>(this.gameObject);
		}

		/// <summary>
		/// 対象のコンポーネントを検索する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>自分＆親までで見つからない場合はnull</returns>
		public T FindInParents<T>(GameObject go) where T : Component
		{
			// Returns the T on go itself, else on the nearest ancestor, else null. The loop stops
			// at the first match or after the root.
			if(go == null) return null;
			var comp = go.GetComponent<T>();

			for(var t = go.transform; t != null && comp == null; t = t.parent)
			{
				comp = t.gameObject.GetComponent<T>();
			}

			return comp;
		}
		// ADDするさぎょうCopyComponent
		public T CopyComponent<T>(T original) where T : Component
		{
			return CopyComponent<T>(original, gameObject);
		}

		/// <summary>
		/// Adds a component of the original's runtime type to target and copies the public fields
		/// returned by GetFields(). Properties and non-public fields are not copied, and reference
		/// fields end up shared by both components. original must not be null, and a null target
		/// returns null before anything is added.
		/// </summary>
		public T CopyComponent<T>(T original, GameObject target) where T : Component
		{
			if(target == null)
				return null;

			Type type = original.GetType();
			Component copy = target.AddComponent(type);
			FieldInfo[] fields = type.GetFields();
			foreach(FieldInfo field in fields)
			{
				field.SetValue(copy, field.GetValue(original));
			}
			return copy as T;
		}

		public T AddComponent<T>() where T : Component
		{
			return this.gameObject.AddComponent<T>();
		}

		#region UnityEngine.Componentの実装クラスで使いたいGetComponentの安全版
		/// <summary>
		/// コンポーネントを取得(componentNameから取得する版
		/// このコンポーネントが持つオブジェクトがnullならnull返却するよ
		/// </summary>
		public Component GetComponentSafe(string componentName)
		{
			// gameObjectSafe compares this with Unity's overloaded null check, which treats a
			// destroyed component as null. In that case null is handed to the same-named
			// GameObject method, which decides the result.
			return gameObjectSafe.GetComponentSafe(componentName);
		}

		/// <summary>
		/// anyクラス版
		/// </summary>
		public Component GetComponentSafe(Type type)
		{
			return gameObjectSafe.GetComponentSafe(type);
		}

		/// <summary>
		/// テンプレクラス版
		/// </summary>
		public T GetComponentSafe<T>() where T : Component
		{
			return gameObjectSafe.GetComponentSafe<T>();
		}

		/// <summary>
		/// 子供に渡って検索する:anyクラス版
		/// </summary>
		public Component GetComponentInChildrenSafe(System.Type type)
		{
			return gameObjectSafe.GetComponentInChildrenSafe(type);
		}

		/// <summary>
		/// 子供に渡って検索する:テンプレクラス版
		/// </summary>
		public T GetComponentInChildrenSafe<T>() where T : Component
		{
			return gameObjectSafe.GetComponentInChildrenSafe<T>();
		}

		/// <summary>
		/// 親に渡って検索する:anyクラス版
		/// </summary>
		public Component GetComponentInParentSafe(System.Type type)
		{
			return gameObjectSafe.GetComponentInParentSafe(type);
		}

		/// <summary>
		/// 親に渡って検索する:テンプレクラス版
		/// </summary>
		public T GetComponentInParentSafe<T>() where T : Component
		{
			return gameObjectSafe.GetComponentInParentSafe<T>();
		}

		/// <summary>
		/// 自分が持っているコンポーネントを配列で取得する:anyクラス版
		/// </summary>
		public Component[] GetComponentsSafe(System.Type type)
		{
			return gameObjectSafe.GetComponentsSafe(type);
		}
		/// <summary>
		/// 自分が持っているコンポーネントを配列で取得する:テンプレクラス版
		/// </summary>
		public T[] GetComponentsSafe<T>() where T : Component
		{
			return gameObjectSafe.GetComponentsSafe<T>();
		}

		/// <summary>
		/// 自分が持っているコンポーネントを受け取ったリストにAddする:anyクラス版
		/// </summary>
		public void GetComponentsSafe(System.Type type, System.Collections.Generic.List<Component> results)
		{
			gameObjectSafe.GetComponentsSafe(type, results);
		}
		/// <summary>
		/// 自分が持っているコンポーネントを受け取ったリストにAddする:テンプレクラス版
		/// </summary>
		public void GetComponentsSafe<T>(System.Collections.Generic.List<T> results) where T : Component
		{
			gameObjectSafe.GetComponentsSafe<T>(results);
		}

		/// <summary>
		/// 自分と子供が持っているコンポーネントを配列で取得する:anyクラス版
		/// </summary>
		public Component[] GetComponentsInChildrenSafe(System.Type type, bool includeInactive = false)
		{
			return gameObjectSafe.GetComponentsInChildrenSafe(type, includeInactive);
		}

		/// <summary>
		/// 自分と子供が持っているコンポーネントを配列で取得する:テンプレクラス版
		/// </summary>
		public T[] GetComponentsInChildrenSafe<T>(bool includeInactive = false) where T : Component
		{
			return gameObjectSafe.GetComponentsInChildrenSafe<T>(includeInactive);
		}

		/// <summary>
		///  自分と子供が持っているコンポーネントを受け取ったリストにAddする:テンプレクラス版
		/// </summary>
		public void GetComponentsInChildrenSafe<T>(bool includeInactive, System.Collections.Generic.List<T> results) where T : Component
		{
			gameObjectSafe.GetComponentsInChildrenSafe<T>(includeInactive, results);
		}

		/// <summary>
		/// 親と自分から探してあったものからコンポーネントを配列で取得する:anyクラス版
		/// </summary>
		public Component[] GetComponentsInParentSafe(System.Type type, bool includeInactive = false)
		{
			return gameObjectSafe.GetComponentsInParentSafe(type, includeInactive);
		}

		/// <summary>
		/// 親と自分から探してあったものからコンポーネントを配列で取得する:テンプレクラス版
		/// </summary>
		public T[] GetComponentsInParentSafe<T>(bool includeInactive = false) where T : Component
		{
			return gameObjectSafe.GetComponentsInParentSafe<T>(includeInactive);
		}

		/// <summary>
		/// 親と自分から探してあったものからコンポーネントを受け取ったリストにAddする:テンプレクラス版
		/// </summary>
		public void GetComponentsInParentSafe<T>(bool includeInactive, System.Collections.Generic.List<T> results) where T : Component
		{
			gameObjectSafe.GetComponentsInParentSafe<T>(includeInactive, results);
		}
		#endregion

		/// <summary>
		/// MonoBehaviourの拡張
		/// </summary>
		public static MonoBehaviourExtend Get(GameObject go)
		{
			// Returns the existing MonoBehaviourExtend on go, or adds one, so repeated calls add
			// at most one.
			var ret = go.GetComponent<MonoBehaviourExtend>();

			if (ret == null)
			{
				ret = go.AddComponent<MonoBehaviourExtend>();
			}

			return ret;
		}

		/// <summary>
		/// 対象のコンポーネントを追加する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static T WeakAddComponent<T>(GameObject gameObject) where T : Component
		{
			// Null input returns null. Otherwise an existing T is returned, and one is added only
			// when none is found.
			if (gameObject == null)
			{
				return null;
			}
			var comp = gameObject.GetComponent<T>();
			if (comp == null)
			{
				return gameObject.AddComponent<T>();
			}
			else
			{
				return comp;
			}

		}

		/// <summary>
		/// Goes through the component's GameObject, so T is ensured on the same object that holds
		/// obj.
		/// </summary>
		public static T WeakAddComponent<T>(Component obj) where T : Component
		{
			if (obj == null)
			{
				return null;
			}
			return WeakAddComponent<T>(obj.gameObject);
		}


		/// <summary>
		/// オブジェクトの有効無効と
		/// </summary>
		public static void SetActiveGameObject(GameObject go, bool isActive)
		{
			// Null input is ignored instead of throwing.
			if (go == null)
			{
				return;
			}
			go.SetActive (isActive);
		}

		/// <summary>
		/// オブジェクトの有効無効と
		/// </summary>
		public static void SetActiveGameObjectByComponent(Component component, bool isActive)
		{
			if (component == null)
			{
				return;
			}
			SetActiveGameObject(component.gameObject, isActive);
		}

		/// <summary>
		/// オブジェクトがnullではないかつactiveSelfか
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		public static bool IsActiveSelfAndExist(GameObject go)
		{
			// activeSelf is the object's own flag and can be true while an inactive parent hides
			// the object; IsActiveInHierarchyAndExist covers that case.
			if (go != null)
			{
				return go.activeSelf;
			}
			return false;
		}

		/// <summary>
		/// オブジェクトがnullではないかつactiveInHierarchy
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		public static bool IsActiveInHierarchyAndExist(GameObject go)
		{
			// activeInHierarchy is false when the object or any of its ancestors is inactive.
			if (go != null)
			{
				return go.activeInHierarchy;
			}
			return false;
		}

		/// <summary>
		/// コンポーネントにぶら下がったGameObjectを破棄する
		/// </summary>
		/// <param name="component"></param>
		public static void DestroyGameObjectByComponent(Component component)
		{
			// The parameter is passed by ref to the generic version, which nulls only this
			// method's copy, so the caller's variable keeps its reference.
			DestroyGameObjectByComponent<Component>(ref component);
		}
		/// <summary>
		/// コンポーネントにぶら下がったGameObjectを破棄する
		/// </summary>
		/// <param name="component"></param>
		public static void DestroyGameObjectByComponent<T>(ref T component) where T : Component
		{
			// Null input, including a destroyed component that Unity compares as null, only clears
			// the reference.
			if (component == null)
			{
				component = null;
				return;
			}
			// Destroys the whole GameObject, its other components and children included, at the
			// end of the frame, then clears the caller's reference.
			GameObject.Destroy(component.gameObject);
			component = null;
		}

		public static void DestroyAndReleaseReference<T>(ref T obj) where T:UnityEngine.Object
		{
			// Destroy takes effect at the end of the frame, but the ref is cleared at once, so the
			// caller's variable is a real null straight away.
			UnityEngine.Object.Destroy(obj);
			obj = null;
		}
		public static void DestroyImmediateAndReleaseReference<T>(ref T obj) where T:UnityEngine.Object
		{
			// DestroyImmediate removes the object within this call, not at the end of the frame.
			UnityEngine.Object.DestroyImmediate(obj);
			obj = null;
		}

		private static string _CreateNullInfo(UnityEngine.Object obj)
		{
			if(obj != null)
			{
				return new StringBuilder().Append("NotNull(").Append(obj).Append(")").ToString();
			}
			else if(object.ReferenceEquals(obj, null))
			{
				return "NullReference";
			}
			else
			{
				return "AlreadyDestroyed";
			}
		}
	}
}
