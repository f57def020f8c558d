/*
 * Static key/value settings read from text resources. The first lookup loads the build config, or
 * the local config if that is missing. Each file is parsed line by line into one shared
 * dictionary, and @LoadConfig lines pull in further files. Values are returned as strings or
 * converted on request.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework
{
	public class GlobalConfig : object
	{
		#region Variables.Static.Protected
		protected static TextAsset configFile;
		#endregion
		

		#region Functions.Public
		public GlobalConfig()
		{
		}


		#region Functions.Public.Static
		#endregion  /Functions.Public.Static
		#endregion  /Functions.Public


		#region Functions.Protected
		#region Functions.Protected.Static
		/// <summary>
		/// Loads at most once; after the first success every later call returns straight away.
		/// </summary>
		protected static void GetConfig()
		{
			if (configFile != null)
			{
				// don't re-make the config
                return;
			}

            // config file load failing?
            if (!FindConfig("Configs/Build/BuildConfig")) {
                FindConfig("Configs/Build/LocalConfig");
            }
		}

		/// <summary>
		/// Parses the resource and makes it the current configFile. Entries merge into configs, so
		/// a key loaded later overwrites an earlier one.
		/// </summary>
		protected static bool FindConfig(string path)
		{
			Object urlFile = Resources.Load(path);
			if (urlFile != null)
			{
				configFile = Object.Instantiate(urlFile) as TextAsset;
				ReadConfig(configFile);
                return true;
			} else {
			    Debug.LogWarning("NO CONFIG FOUND AT: " + path);
                return false;
			}
		}
		#endregion  /Functions.Protected.Static
		#endregion  /Functions.Protected


        /// <summary>
        /// Clearing both fields forces GetConfig to read the files again.
        /// </summary>
        public static void Reload() {
            // destroy old config file
            configFile = null;
            configs.Clear();

            // get new config
            GetConfig();
        }
		
		#region Functions.Public
		#region Functions.Public.Static
		public static void ReadConfig(TextAsset configFile)
		{
			string [] lines = configFile.text.Split('\n');
			foreach (string line in lines)
			{
				// Comment markers count only at the very start of a line.
				if (line.IndexOf("//") == 0 || line.IndexOf("#") == 0 || line.Trim().Length < 1)
				{
					// Ignore if it's a comment or a blank line
					continue;
				}
				// The text after the first space is loaded as a sub-config before the remaining
				// lines, so keys that follow override the sub-config's values.
				if (line.IndexOf("@LoadConfig") == 0)
				{
					string[] parts = line.Split(' ');
					string subConfig = parts[1].Trim();

					FindConfig(subConfig);
				}
				else
				{
					// Splits only at the first '=', so "a=b=c" stores key "a" with value "b=c".
					string [] args = line.Split(new char[] {'='}, 2);
					if (args.Length < 2)
					{
						Debug.LogError("MALFORMED CONFIG FILE - please adjust to [property]=[value]");
						continue;
					}
					string property = args[0].Trim();
					string val = args[1].Trim();
					configs[property] = val;
				}
			}
		}

		public static bool HasConfig()
		{
			GetConfig();
			if (configFile != null)
				return true;
			return false;
		}
		
		public static void SetProperty(string property, string val)
		{
			configs[property] = val;
		}

		/// <summary>
		/// Returns null until a config file has loaded, even for keys added by SetProperty. Returns
		/// null also for a missing key.
		/// </summary>
		public static string GetProperty(string property)
		{
			GetConfig();
			if (configFile != null)
			{
				if (configs.ContainsKey(property) == true)
					return configs[property];
				else
					return null;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Missing or empty values give default(T). Otherwise Convert.ChangeType converts, so "5"
		/// becomes int 5, and text it cannot convert throws.
		/// </summary>
		public static T GetProperty<T>(string property)
		{
			string stringVersion = GetProperty(property);
			if (string.IsNullOrEmpty(stringVersion) == true)
			{
				return default(T);
			}

			return (T)System.Convert.ChangeType(stringVersion, typeof(T));
		}

			public static T GetProperty<T>(string property, T defaultValue)
			{
				string stringVersion = GetProperty(property);
				if (string.IsNullOrEmpty(stringVersion) == true)
				{
					return defaultValue;
				}

				return (T)System.Convert.ChangeType(stringVersion, typeof(T));
			}
		#endregion  /Functions.Public.Static
		#endregion  /Functions.Public
		
		#region Variables.Properties
		/// <summary>
		/// One store shared by every loaded file and by SetProperty.
		/// </summary>
		protected static Dictionary<string, string> configs = new Dictionary<string, string>();
		#endregion  /Variables.Properties
		
		
		#region Functions.Private.Static
		#endregion  /Functions.Private.Static
	}
}
