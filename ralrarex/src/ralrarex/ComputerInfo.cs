/*
 * Reads machine properties through WMI and keeps each one in a cache, so a property is queried
 * once per cache lifetime. Where WMI is not available (Mono throws), a value from Environment is
 * used instead. GetProgramID builds the Program ID from these properties.
 */
using System;
using System.Collections;
using System.Management;

namespace ralrarex
{
	internal sealed class ComputerInfo
	{
		private ComputerInfo()
		{
		}

		/// <summary>
		/// Keyed by "Class.Property"; shared by all threads, so every access locks it.
		/// </summary>
		static Hashtable cache = new Hashtable();

		internal static void ClearPropertyCache()
		{
			lock (cache) {
				cache.Clear();
			}
		}

		/// <summary>
		/// Returns the first non-empty value of the property among the class's instances, trimmed.
		/// When WMI fails or gives nothing, fallback is returned and cached the same way.
		/// </summary>
		internal static string GetProperty(string wmiClass, string property, string fallback)
		{
			string id = wmiClass + "." + property;
			lock (cache) {
				if (cache.ContainsKey(id)) {
					return (string)cache[id];
				}
				string val = null;
				try {
					using (ManagementClass mc = new ManagementClass(wmiClass)) {
						foreach (ManagementObject mo in mc.GetInstances()) {
							object o = mo[property];
							if (o != null && o.ToString().Trim().Length > 0) {
								val = o.ToString().Trim();
								break;
							}
						}
					}
				} catch {
				}
				if (val == null) {
					val = fallback;
				}
				cache[id] = val;
				return val;
			}
		}

		/// <summary>
		/// The Program ID shown in the registration window: the processor id and the Windows serial
		/// number (on Mono, the machine and user names). The string constructor is used
		/// because its key depends only on the value, so the same machine gives the same data.
		/// </summary>
		internal static SafeString GetProgramID()
		{
			string cpu = GetProperty("Win32_Processor", "ProcessorId", Environment.MachineName);
			string disk = GetProperty("Win32_OperatingSystem", "SerialNumber", Environment.UserName);
			return new SafeString((cpu + "-" + disk).ToUpper());
		}
	}
}
