/*
 * Wraps a string-keyed object dictionary for passing named arguments, such as new
 * Parameter("handler", action) in Launch.
 */
using System.Collections.Generic;

namespace App
{
	public class Parameter
	{
		private Dictionary<string, object> argsDict = new Dictionary<string, object>();

		public Parameter(params  object[] args)
		{
			// Arguments are read as key, value pairs: ("a", 1, "b", 2) adds a→1 and b→2. An odd
			// trailing item is dropped, a non-string key fails the cast, and a repeated key makes
			// Add throw.
			for (int i = 1; i < args.Length; i += 2)
			{
				this.argsDict.Add((string)args[i - 1], args[i]);
			}
		}

		public bool IsExist(string key)
		{
			return this.argsDict.ContainsKey(key);
		}

		public void Add(string key, object value)
		{
			this.argsDict.Add(key, value);
		}

		public void Clear()
		{
			this.argsDict.Clear();
		}

		public object this[string key]
		{
			set
			{
				if (this.argsDict.ContainsKey(key))
				{
					this.argsDict[key] = value;
				}
				else
				{
					this.Add(key, value);
				}
			}
			get
			{
				// A missing key reads as null instead of throwing; the setter above overwrites
				// where Add would throw.
				return (!this.argsDict.ContainsKey(key)) ? null : this.argsDict[key];
			}
		}
	}
}
