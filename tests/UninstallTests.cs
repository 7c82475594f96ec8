using System;
using System.IO;
using System.Threading;
using Xunit;

public class UninstallTests
{
	[Fact]
	public void UninstallAsksWindowsInstallerToRemoveTheProduct()
	{
		string log = Path.GetTempFileName();
		File.Delete(log);
		string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
		Environment.SetEnvironmentVariable("MSIEXEC_LOG", log);
		Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
		Uninstall.Main();
		for (int i = 0; i < 100 && !File.Exists(log); i++) Thread.Sleep(100);
		Assert.Equal("msiexec /x {9B3234B3-77A8-4C27-9A96-6B4DD74D2AD9}", File.ReadAllText(log).Trim());
	}
}
