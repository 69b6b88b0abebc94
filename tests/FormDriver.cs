/*
 *	FormDriver.cs
 *	Opens FrmMain as the program does and reaches its private controls.
 */

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BottleTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BottleTool.Tests
{
	static class FormDriver
	{
		/// <summary>
		/// Shows a new FrmMain with a fresh FINE folder holding the given fmo.txt lines, if any.
		/// </summary>
		public static FrmMain Open(params string[] fmo)
		{
			string dir = Path.Combine(Path.GetTempPath(), "bottletool-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			if( fmo.Length != 0)
				File.WriteAllLines(Path.Combine(dir, "fmo.txt"), fmo);
			Environment.SetEnvironmentVariable("FINE_DIR", dir);
			FrmMain form = new FrmMain();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static T Get<T>(FrmMain form, string name)
		{
			return (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Selects the tab, then clicks the button on it.
		/// </summary>
		public static void Click(FrmMain form, string tab, string button)
		{
			Get<TabControl>(form, "tabMain").SelectedTab = Get<TabPage>(form, tab);
			Application.DoEvents();
			Get<Button>(form, button).PerformClick();
		}
	}
}
