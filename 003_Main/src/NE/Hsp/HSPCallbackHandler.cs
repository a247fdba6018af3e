/*
 * Keeps one shared static table of integer handles to callback objects, so callers can register,
 * look up and remove them by handle or by object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NE.Hsp
{
	public class HSPCallbackHandler
	{
		static int handle = 0;
		static Dictionary<int, System.Object> callbackDic = new Dictionary<int, System.Object>();
		public static int RegisterCallback(System.Object callback)
		{
			if(callback != null)
			{
				callbackDic.Add(handle, callback);
				// Post-increment hands out 0, 1, 2 and so on, and removed handles are never
				// reused.
				return handle++;
			}
			else
			{
				return -1;
			}
		}
		public static System.Object GetCallback(int handle)
		{
			if(callbackDic.ContainsKey(handle))
				return callbackDic[handle];
			else
				return null;
		}
		public static void UnregisterCallback(int handle)
		{
			if(callbackDic.ContainsKey(handle))
				callbackDic.Remove(handle);
		}

		public static void UnregisterCallbackByObject(System.Object callbackObject)
		{
			// Copies the keys first, because removing entries while enumerating the dictionary
			// would throw; every handle pointing at this same object is removed.
			foreach(int key in callbackDic.Keys.ToList())
			{
				if(callbackDic[key] == callbackObject)
					callbackDic.Remove(key);
			}
		}
	}
}
