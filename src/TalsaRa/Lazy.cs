/*
 * Holds a value built on first read, and rebuilt whenever an optional predicate rejects the cached
 * value.
 */
using System;
using UnityEngine;

namespace TalsaRa
{
	/// <summary>
	/// 遅延初期化を行うためのクラス。
	/// Lazy 拡張が無いと、冗長なnullチェックが頻発するので作った。
	/// </summary>
	public class Lazy<T>
	{
		Func<T> _createFunc;
		Func<T, Boolean> _requestRecreate;

		T _value;
		Boolean _isValueCreated;

		public Lazy(Func<T> createFunc) : this(createFunc, null)
		{
		}

		public Lazy(Func<T> createFunc, Func<T, Boolean> isRequestRecreate)
		{
			_createFunc = createFunc;
			_requestRecreate = isRequestRecreate;
		}

		public Boolean IsValueCreated { 
			get { return _isValueCreated; } 
		}

		public T Value
		{
			get
			{
				// 再生成のリクエストが入った場合
				if (_isValueCreated && _requestRecreate != null && _requestRecreate(_value))
				{
					_isValueCreated = false;
					_value = default(T);
				}

				// 値が生成されていない場合
				if (!_isValueCreated && _createFunc != null)
				{
					_value = _createFunc();
					_isValueCreated = true;
				}

				return _value;
			}
		}

        public void DestroyAll()
        {
            _isValueCreated = false;
            _value = default(T);
            _createFunc = null;
            _requestRecreate = null;
        }


    }
}
