// Stand-in for the Parse SDK (Parse.ParseInstallation): the device's push installation. Values are
// kept in memory; SaveAsync prints what is saved (the keys set since the last save) and completes.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using UnityEngine;

namespace Parse
{
	public class ParseInstallation
	{
		static readonly ParseInstallation _Current = new ParseInstallation ();
		public static ParseInstallation CurrentInstallation { get { return _Current; } }

		readonly Dictionary<string, object> _Values = new Dictionary<string, object> ();
		readonly List<string> _Changed = new List<string> ();

		/// A missing key gives null.
		public object this[string key] {
			get { object v; return _Values.TryGetValue (key, out v) ? v : null; }
			set { _Values[key] = value; if (!_Changed.Contains (key)) _Changed.Add (key); }
		}

		public Task SaveAsync ()
		{
			Engine.Print ("[parse] save installation " + string.Join (", ", _Changed.Select (k => k + "=" + _Values[k])));
			_Changed.Clear ();
			return Task.CompletedTask;
		}
	}
}
