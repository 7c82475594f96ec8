/// <summary>
/// Starts msiexec to uninstall the product with the given code, swallowing any launch error and
/// returning without waiting for removal to finish.
/// </summary>
public class Uninstall {
    public static void Main() {
        try {
            try {
                System.Diagnostics.Process.Start("msiexec.exe", "/x {9B3234B3-77A8-4C27-9A96-6B4DD74D2AD9}");
            } catch {
            }
        } finally {
        }
    }
}
