/*
 * Adds or removes the program's entry in the user's "Send To" folder. The entry is a small
 * launcher file, not a shell link: a .cmd file that starts the executable with the sent files on
 * Windows, otherwise a .desktop file that starts it with mono. Where the system has no Send To
 * folder (Mono gives an empty path) every call throws, and the caller unticks its box.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace vb
{
	internal sealed class MakeSC
	{
		private MakeSC()
		{
		}

		static bool IsWindows()
		{
			return Path.DirectorySeparatorChar == '\\';
		}

		/// <summary>
		/// The entry is named after the executable, e.g. SendTo\ralrarex.cmd.
		/// </summary>
		static string GetPath()
		{
			string sendTo = Environment.GetFolderPath(Environment.SpecialFolder.SendTo);
			if (sendTo == null || sendTo.Length == 0) {
				throw new Exception("This system has no Send To folder.");
			}
			string name = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
			return Path.Combine(sendTo, name + (IsWindows() ? ".cmd" : ".desktop"));
		}

		internal static bool IsPresent()
		{
			return File.Exists(GetPath());
		}

		internal static void Create(bool on)
		{
			string path = GetPath();
			if (!on) {
				if (File.Exists(path)) {
					File.Delete(path);
				}
				return;
			}

			string exe = Application.ExecutablePath;
			string text;
			if (IsWindows()) {
				text = "@start \"\" \"" + exe + "\" %*\r\n";
			} else {
				text = "[Desktop Entry]\nType=Application\nName=" + Path.GetFileNameWithoutExtension(exe) +
					"\nExec=mono \"" + exe + "\" %F\n";
			}
			File.WriteAllText(path, text);
		}
	}
}
