/*
 *	Fine.cs
 *	Stand-in for SSTPLib's FineFMO and FineFMOData, and for the FINE shared memory in which
 *	running applications list themselves on Windows, which Mono lacks.
 *	The registry here is the text file fmo.txt in the folder named by the environment
 *	variable FINE_DIR (unset: a folder FINE in the system temp folder).
 *	One property a line: application name, key and value, separated by tabs. A key given
 *	twice has two values, in file order.
 */

using System;
using System.Collections.Generic;
using System.IO;

namespace SSTPLib
{
	public class FineFMO
	{
		List<string> names = new List<string>();
		Dictionary<string, FineFMOData> apps = new Dictionary<string, FineFMOData>();

		/* folder of fmo.txt and of the files that DSSTPSender writes */
		internal static string Folder
		{
			get{
				string dir = Environment.GetEnvironmentVariable("FINE_DIR");
				if( string.IsNullOrEmpty(dir))
					dir = Path.Combine(Path.GetTempPath(), "FINE");
				return dir;
			}
		}

		/// <summary>
		/// Re-reads fmo.txt; with no file there are no applications. The flag is not used here.
		/// </summary>
		public void Update(bool flag)
		{
			names.Clear();
			apps.Clear();
			string path = Path.Combine(Folder, "fmo.txt");
			if( !File.Exists(path))
				return;
			foreach( string line in File.ReadAllLines(path)){
				string[] cols = line.Split(new char[]{'\t'}, 3);
				if( cols.Length < 3)
					continue;
				FineFMOData data;
				if( !apps.TryGetValue(cols[0], out data)){
					data = new FineFMOData();
					apps.Add(cols[0], data);
					names.Add(cols[0]);
				}
				data.Add(cols[1], cols[2]);
			}
		}

		/// <summary>
		/// Each application name once, in file order, or null when there is none.
		/// </summary>
		public string[] GetApplicationNames()
		{
			if( names.Count == 0)
				return null;
			return names.ToArray();
		}

		/// <summary>
		/// The application's data, or null for an unknown name.
		/// </summary>
		public FineFMOData GetApplicationData(string name)
		{
			FineFMOData data;
			if( name != null && apps.TryGetValue(name, out data))
				return data;
			return null;
		}
	}

	public class FineFMOData
	{
		Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();

		internal void Add(string key, string value)
		{
			List<string> values;
			if( !properties.TryGetValue(key, out values)){
				values = new List<string>();
				properties.Add(key, values);
			}
			values.Add(value);
		}

		/// <summary>
		/// The key's values in file order, or null for an unknown key.
		/// </summary>
		public string[] GetProperty(string key)
		{
			List<string> values;
			if( properties.TryGetValue(key, out values))
				return values.ToArray();
			return null;
		}
	}
}
