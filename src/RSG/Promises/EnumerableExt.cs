/*
 * Extension helpers for IEnumerable. Each runs an action on every element at once, and its second
 * overload also passes a zero-based position. LazyEach runs the action only while the caller
 * enumerates, and again on every enumeration.
 */
using System;
using System.Collections.Generic;

namespace RSG.Promises
{
	public static class EnumerableExt
	{
		public static IEnumerable<T> Empty<T>() {
			return new T[] {};
		}

		public static IEnumerable<T> LazyEach<T>(this IEnumerable<T> source, Action<T> fn)
		{
			foreach (var s in source) 
			{
				fn(s);
				yield return s;
			}
		}

		public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
		{
			foreach (var s in source) {
				fn(s);
			}
		}

		public static void Each<T>(this IEnumerable<T> source, Action<T,int> fn)
		{
			var i = 0;
			foreach (var s in source) {
				fn(s, i++);
			}
		}
	}
}
