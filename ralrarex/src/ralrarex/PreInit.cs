/*
 * Loads the preInit configuration section into a dictionary and reads named settings from it.
 * Initialize must run first; until then, or if loading throws, GetValue returns null for every
 * key. The static strings are setting names and license type values, and ltype starts as USER.
 */
using System;
using System.Collections;
using System.IO;
using System.Configuration;
using System.Windows.Forms;
using belteren;
using a2;

namespace ralrarex
{
	/// <summary>
	/// A class of info to initialize ralraRex right at start.
	/// </summary>
	internal sealed class PreInit
	{
		internal System.Collections.IDictionary preinit = null;
		
		internal PreInit()
		{
		}

		internal enum LType
		{
			USER, 
			MAN, 
			USB
		}
		
		internal void Initialize()
		{
			try
			{
				preinit = (System.Collections.IDictionary)System.Configuration.ConfigurationSettings.GetConfig("preInit");
			}
			catch
			{
				preinit = null;
			}
		}

		internal static readonly string LICENSE_TYPE = "licenseType";
		internal static readonly string LICENSE_TYPE_USER = "user";
		internal static readonly string LICENSE_TYPE_MACHINE = "machine";
		internal static readonly string LICENSE_TYPE_USB = "usb";
		internal static readonly string APPDIR = "%APPDIR%";
		internal static readonly string CONFIG_PATH = "configFilePath";
		internal static readonly string KEYFILE_PATH = "keyFilePath";
		internal static readonly string CHECK_PROFILER = "checkProfiler";
		internal LType ltype = LType.USER;

		/// <summary>
		/// Values are trimmed and every %APPDIR% becomes the executable's folder: with the program
		/// in C:\Tools, " %APPDIR%\keys.a2k " gives "C:\Tools\keys.a2k". A missing key gives null.
		/// </summary>
		internal string GetValue(string key)
		{
			if(preinit == null)
				return null;
			string val = (string)preinit[key];
			if(val != null)
			{
				val = val.Trim();
				val = val.Replace(APPDIR, Path.GetDirectoryName(Application.ExecutablePath));
			}
			return val;
		}
	}
}
