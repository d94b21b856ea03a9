// Stand-in for the TorteBex.Library utility library (not available here): only the members
// that the configurator calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace TorteBex.Library
{
	/// <summary>
	/// A shared empty array of T.
	/// </summary>
	public static class Array<T>
	{
		public static readonly T[] Empty = new T[0];
	}

	public static class StringHlp2
	{
		/// <summary>
		/// string.Intern; null stays null.
		/// </summary>
		public static string Intern(string s)
		{
			if (s == null)
				return null;
			return string.Intern(s);
		}
	}

	public delegate TResult Getter<TResult, TArg>(TArg arg);

	/// <summary>
	/// Visits the items of a list as a ring: each call starts after the item where the previous
	/// call stopped and goes on until every item was visited once or the time is spent.
	/// </summary>
	public class RingAlgorithm
	{
		private int next;

		public void Execute<T>(IList<T> items, Action<T> action, TimeSpan timeLimit)
		{
			Stopwatch watch = Stopwatch.StartNew();
			for (int visited = 0; visited < items.Count && watch.Elapsed < timeLimit; visited++)
			{
				if (next >= items.Count)
					next = 0;
				action(items[next++]);
			}
		}
	}

	public static class Win32
	{
		public static class HighPerformanceTimer
		{
			/// <summary>
			/// A timestamp that only grows.
			/// </summary>
			public static long Now
			{
				get { return Stopwatch.GetTimestamp(); }
			}
		}
	}
}
