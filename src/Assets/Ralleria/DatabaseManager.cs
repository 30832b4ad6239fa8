using System;

using UnityEngine;

namespace Assets.Ralleria
{
	public class DatabaseManager : SingletonBehaviour<DatabaseManager>
	{
		/// <summary>
		///   <para>If the object is not primitive then its needs to be in json form and boom</para>
		/// </summary>
		/// <param name="type">Type of the data</param>
		static bool NeedJsonFormat(Type type) => !(type.IsPrimitive || type == typeof(string));


		static public class Local
		{
			public static void Get<T>(string key, Action<T> result)
			{
				// Only primitives and strings count as plain values. For example, int and string
				// need no JSON, but decimal and enums do, since they aren't primitive.
				if (NeedJsonFormat(typeof(T)))
				{
				}
			}

			public static void Set<T>(string key, T objectToSet)
			{

			}
		}

		static public class GooglePlay
		{
			public static void Get<T>(string key, Action<T> result)
			{
			}

			public static void Set<T>(string key, T objectToSet)
			{

			}
		}

		static public class Genetic
		{
			public static void Get<T>(string key, Action<T> result)
			{
			}

			public static void Set<T>(string key, T objectToSet)
			{

			}
		}
	}
}
