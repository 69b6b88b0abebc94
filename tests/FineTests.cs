/*
 * Tests the FINE bar: the tabs and controls at start, which registry entries the application list
 * shows, and the SSTP request written to the file named by the selected application's HWnd. Each
 * form gets its own FINE folder from FormDriver.Open, holding the Registry lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace BottleTool.Tests
{
	public class FineTests
	{
		/// <summary>
		/// Plain has SetScriptPartial as its first Capability value, but its HWnd is not a number.
		/// NoScript has it only as its second value. SARS has it inside a comma list and has HWnd
		/// 1234.
		/// </summary>
		static readonly string[] Registry = {
			"Plain\tCapability\tSetScriptPartial",
			"Plain\tCapability\tnone",
			"Plain\tHWnd\tnot a number",
			"NoScript\tCapability\tSomethingElse",
			"NoScript\tCapability\tSetScriptPartial",
			"SARS\tCapability\tDirectSSTP,SetScriptPartial",
			"SARS\tHWnd\t1234",
		};

		[Fact]
		public void StartShowsSixTabsAndTheFineBar()
		{
			using( FrmMain form = FormDriver.Open()){
				TabControl tabs = FormDriver.Get<TabControl>(form, "tabMain");
				Assert.Equal(new[]{"カウンタ", "ぱたぱた", "がこん", "むんく", "┃━┏┃", "これ何"},
					tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
				Assert.True(FormDriver.Get<ComboBox>(form, "cboFineApps").Visible);
				Assert.Equal("更新", FormDriver.Get<Button>(form, "btnFineReload").Text);
				Assert.Equal("FINEで貼り付け", FormDriver.Get<Button>(form, "btnFinePaste").Text);
				Assert.NotNull(form.Icon);
			}
		}

		[Fact]
		public void ListsOnlyApplicationsWithSetScriptPartialFirstAndSelectsSars()
		{
			using( FrmMain form = FormDriver.Open(Registry)){
				ComboBox apps = FormDriver.Get<ComboBox>(form, "cboFineApps");
				// NoScript is left out, so only an application's first Capability value counts.
				Assert.Equal(new[]{"Plain", "SARS"}, apps.Items.Cast<string>());
				Assert.Equal("SARS", apps.SelectedItem);
			}
		}

		[Fact]
		public void PastesTheGakonOutputIntoTheSelectedApplication()
		{
			using( FrmMain form = FormDriver.Open(Registry)){
				// Read after Open, which points FINE_DIR at the new folder.
				string dir = Environment.GetEnvironmentVariable("FINE_DIR");
				FormDriver.Get<TextBox>(form, "txtGakonBefore").Text = "がこ";
				FormDriver.Click(form, "tpGakon", "btnGakonGo");
				FormDriver.Get<Button>(form, "btnFinePaste").PerformClick();

				// Read as Shift_JIS, the charset the request names and that SendWMCopyData encodes
				// with. The file name is SARS's HWnd.
				string request = File.ReadAllText(Path.Combine(dir, "1234.txt"), Encoding.GetEncoding("Shift_JIS"));
				Assert.StartsWith("SEND SSTP/1.4\r\n", request);
				Assert.Contains("\r\nReference0: " + FormDriver.Get<TextBox>(form, "txtGakonAfter").Text + "\r\n", request);
				Assert.Contains("\r\nEvent: OnFINESetScriptPartial\r\n", request);
				Assert.EndsWith("\r\n\r\n", request);

				/* an application whose HWnd is not a number gets nothing */
				FormDriver.Get<ComboBox>(form, "cboFineApps").SelectedItem = "Plain";
				FormDriver.Get<Button>(form, "btnFinePaste").PerformClick();
				// Sorted, so the check does not hang on the order GetFiles returns names in.
				Assert.Equal(new[]{"1234.txt", "fmo.txt"}, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
			}
		}
	}
}
