/*
 * Helpers for dropping references: collections are emptied or their array slots reset, components
 * are destroyed, and an object's declared fields and properties are set to null by reflection.
 * PrimitiveTypeChecker decides which member types are left alone, using a type list it builds on
 * first use and rebuilds after DisposeCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Memory Sweep.
/// 
/// 一応全ての型のメモリは開放できるが、親クラスでIDisposableを実装し、SafeReleaseを使えば、子クラスで一々開放の実装を書かなく済む
/// </summary>

namespace TalsaRa.MemorySweeper
{
	/// <summary>
	/// DispoaseNonPrimitive
	/// May <see cref="PrimitiveTypeChecker.IsPrimitive(Type)"/>
	/// </summary>
	public static class MemorySweepExtension
	{
		/// <summary>
		/// IListなどがあるコレクションをclearか、FieldArray、PropertyArray
		/// </summary>
		/// <param name="collection"></param>
		public static void ClearOrFillNull<T>(this ICollection<T> collection)
			where T:class
		{
			if(collection != null)
			{
				// Lists are cleared. A T[] seen as ICollection<T> reports IsReadOnly, so an array
				// keeps its length and has each slot nulled instead. Other read-only collections
				// are left unchanged.
				if(!collection.IsReadOnly)
				{
					collection.Clear();
				}
				else if(collection.GetType().IsArray)
				{
					var array = collection as T[];
					for(int i = 0, count = array.Length; i < count; ++i)
					{
						array[i] = null;
					}
				}
			}
		}

		/// <summary>
		/// Clears the or fill default.
		/// </summary>
		/// <param name="collection">Collection.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static void ClearOrFillDefault<T>(this ICollection<T> collection)
		{
			if(collection != null)
			{
				if(!collection.IsReadOnly)
				{
					collection.Clear();
				}
				else if(collection.GetType().IsArray)
				{
					var array = collection as T[];
					for(int i = 0, count = array.Length; i < count; ++i)
					{
						array[i] = default(T);
					}
				}
			}
		}

		/// <summary>
		/// When withAttachingGameObject is true, each component's whole GameObject is destroyed;
		/// otherwise only the component is. The collection is emptied afterwards so it holds no
		/// destroyed objects.
		/// </summary>
		public static void DestroyComponents<T>(this ICollection<T> objects, bool withAttachingGameObject)
			where T : Component
		{
			if(objects != null)
			{
				foreach(var obj in objects)
				{
					if(withAttachingGameObject) MonoBehaviourExtend.DestroyGameObjectByComponent(obj);
					else UnityEngine.Object.Destroy(obj);
				}

				objects.ClearOrFillNull();
			}
		}

		/// <summary>
		/// Members come from typeof(T), the static type at the call site, declared on that type
		/// only, so base-class members and those of a derived runtime type are untouched. Writable
		/// public non-indexer properties and instance fields whose type is not primitive are set to
		/// null.
		/// </summary>
		public static void DisposeNonPrimitiveTypeFieldAndProperty<T>(this T obj)
			where T:class
		{
			obj.VisitDeclaredPropertiesAndFields<T>(
				(instance, property) =>
			{
				if(property.CanWrite
					&& property.GetIndexParameters().Length == 0
					&& !PrimitiveTypeChecker.IsPrimitive(property.PropertyType))
				{
					property.SetValue(instance, null, null);
				}
			},
				(instance, field) =>
			{
				if(!PrimitiveTypeChecker.IsPrimitive(field.FieldType))
				{
					field.SetValue(instance, null);
				}
			}
			);
		}

		public static void VisitDeclaredPropertiesAndFields<T>(this T obj
		, Action<T, PropertyInfo> onVisitProperty
		, Action<T, FieldInfo> onVisitField)
			where T:class
		{
			// Nothing is reflected when both callbacks are null. Properties are visited first and
			// are public only; fields include non-public ones.
			if(onVisitField != null || onVisitProperty != null)
			{
				var type = typeof(T);

				if(onVisitProperty != null)
				{
					var properties = type.GetProperties(
					BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly
					);
					foreach(var property in properties)
					{
						onVisitProperty(obj, property);
					}
				}

				if(onVisitField != null)
				{
					var fields = type.GetFields(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly
					);
					foreach(var field in fields)
					{
						onVisitField(obj, field);
					}
				}
			}
		}
	}

	public static class PrimitiveTypeChecker
	{
		private static Type[] _primitiveTypes;

		public static bool IsPrimitive(Type type)
		{
			if(_primitiveTypes == null) _Initialize();

			for(int i = 0, count = _primitiveTypes.Length; i < count; ++i)
			{
				// IsAssignableFrom also matches subtypes, so the System.Enum entry accepts every
				// enum. String counts as primitive, so string members are kept.
				if(_primitiveTypes[i].IsAssignableFrom(type)) return true;
			}

			// Nullable enums match no list entry, so they are caught here because
			// GetUnderlyingType returns their enum type.
			var underlyingType = Nullable.GetUnderlyingType(type);

			if(underlyingType != null && underlyingType.IsEnum)
			{
				return true;
			}

			return false;
		}

		public static void DisposeCache()
		{
			_primitiveTypes = null;
		}

		static void _Initialize()
		{
			var primitiveTypes = new[]
			{
				typeof(System.Single)
				, typeof(System.String)
				, typeof(System.Char)
				, typeof(System.Boolean)
				, typeof(System.Int32)
				, typeof(System.UInt32)
				, typeof(System.Enum)
				, typeof(System.Byte)
				, typeof(System.Int16)
				, typeof(System.Int64)
				, typeof(System.Double)
				, typeof(System.Decimal)
				, typeof(System.SByte)
				, typeof(System.UInt16)
				, typeof(System.UInt64)
				, typeof(DateTime)
				, typeof(DateTimeOffset)
				, typeof(TimeSpan)
				, typeof(Guid)
			};

			// Only value types get a Nullable<> form, such as int? next to int; string and
			// System.Enum are classes and would make MakeGenericType throw.
			var nullableVariantOfValueTypes = primitiveTypes
				.Where(t => t.IsValueType)
					.Select(t => typeof(Nullable<>).MakeGenericType(t));

			_primitiveTypes = primitiveTypes.Concat(nullableVariantOfValueTypes).ToArray();
		}
	}
}
