/*
 * Extension methods that call an Action or Func of up to four arguments only when the delegate is
 * not null. Action overloads do nothing on null; Func overloads return default(R) instead, for
 * example 0 for int and null for a reference type.
 */
using System;

namespace TalsaRa.InvokeExtension
{
    /// <summary>
    /// デリゲートのnull判定とInvokeを同時に行うための拡張メソッド
    /// </summary>
    public static class InvocationHelper
    {
        public static void InvokeSafe(this Action action)
        {
            // The delegate arrives as a parameter, so the null check and the call use the same
            // reference even if the field it came from is changed between them.
            if (action != null)
            {
				action();
            }
        }

        public static void InvokeSafe<T1>(this Action<T1> action, T1 arg1)
        {
            if (action != null)
            {
                action(arg1);
            }
        }

        public static void InvokeSafe<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null)
            {
                action(arg1, arg2);
            }
        }

        public static void InvokeSafe<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            if (action != null)
            {
                action(arg1, arg2, arg3);
            }
        }

        /// <summary>
        /// Arguments are evaluated by the caller before the null check, so side effects in them
        /// happen even when action is null.
        /// </summary>
        public static void InvokeSafe<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (action != null)
            {
                action(arg1, arg2, arg3, arg4);
            }
        }

        public static R InvokeSafe<R>(this Func<R> func)
        {
            if (func != null)
            {
                return func();
            }
            // A null func and a func that returns the default value look the same to the caller.
            return default(R);
        }

        public static R InvokeSafe<T1, R>(this Func<T1, R> func, T1 arg1)
        {
            if (func != null)
            {
                return func(arg1);
            }
            return default(R);
        }

        public static R InvokeSafe<T1, T2, R>(this Func<T1, T2, R> func, T1 arg1, T2 arg2)
        {
            if (func != null)
            {
                return func(arg1, arg2);
            }
            return default(R);
        }

        public static R InvokeSafe<T1, T2, T3, R>(this Func<T1, T2, T3, R> func, T1 arg1, T2 arg2, T3 arg3)
        {
            if (func != null)
            {
                return func(arg1, arg2, arg3);
            }
            return default(R);
        }

        public static R InvokeSafe<T1, T2, T3, T4, R>(this Func<T1, T2, T3, T4, R> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (func != null)
            {
                return func(arg1, arg2, arg3, arg4);
            }
            return default(R);
        }
    }
}
