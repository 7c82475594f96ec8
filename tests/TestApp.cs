using System;
using System.IO;
using System.Reflection;
using ralrarex;

// Forms share the program's statics (Utils.mainForm, Utils.config): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The main window as the program builds it, and small reflection helpers for its handlers.</summary>
static class TestApp
{
	static brinotec form;

	internal static brinotec Main
	{
		get
		{
			if (form == null)
				form = new brinotec(new string[0]);
			return form;
		}
	}

	internal static object Call(object target, string method, params object[] args)
	{
		Type t = target as Type ?? target.GetType();
		MethodInfo m = null;
		foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (mi.Name == method && mi.GetParameters().Length == args.Length)
				m = mi;
		try
		{
			return m.Invoke(target is Type ? null : target, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	internal static object Get(object target, string field)
	{
		Type t = target as Type ?? target.GetType();
		return t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target is Type ? null : target);
	}

	internal static void Set(object target, string field, object value)
	{
		Type t = target as Type ?? target.GetType();
		t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target is Type ? null : target, value);
	}

	// the first control below c of type T that match accepts
	internal static T Find<T>(System.Windows.Forms.Control c, Predicate<T> match) where T : System.Windows.Forms.Control
	{
		foreach (System.Windows.Forms.Control x in c.Controls)
		{
			T t = x as T;
			if (t != null && match(t))
				return t;
			t = Find<T>(x, match);
			if (t != null)
				return t;
		}
		return null;
	}

	internal static string TempDir()
	{
		string d = Path.Combine(Path.GetTempPath(), "ralrarex-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(d);
		return d;
	}
}
