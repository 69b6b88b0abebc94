/*
 * Tests that options set on one form are saved when it closes and appear on the next form. Also
 * tests that Ctrl+A, passed through the form's dialog key handling, selects all of the active text
 * box.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BottleTool.Tests
{
	public class OptionTests
	{
		[Fact]
		public void OptionsAreSavedOnCloseAndLoadedBack()
		{
			string file = Application.StartupPath + @"\btoption.xml";
			// Deleted first so the first form does not load options saved earlier. The last line
			// deletes it again, so none remain after the test.
			File.Delete(file);
			FrmMain form = FormDriver.Open();
			FormDriver.Get<TextBox>(form, "txtCountSetting").Text = "1000\r\n2000";
			FormDriver.Get<NumericUpDown>(form, "numMunch").Value = 15;
			FormDriver.Get<NumericUpDown>(form, "numPataWait").Value = 4;
			FormDriver.Get<CheckBox>(form, "chkPataQuick").Checked = true;
			FormDriver.Get<NumericUpDown>(form, "numGakonPower").Value = 5;
			FormDriver.Get<TabControl>(form, "tabMain").SelectedTab = FormDriver.Get<TabPage>(form, "tpMunch");
			form.Close();
			/* the saved file is closed: nothing holds it open */
			File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();

			using( form = FormDriver.Open()){
				Assert.Equal("1000\r\n2000", FormDriver.Get<TextBox>(form, "txtCountSetting").Text);
				Assert.Equal(15, FormDriver.Get<NumericUpDown>(form, "numMunch").Value);
				Assert.Equal(4, FormDriver.Get<NumericUpDown>(form, "numPataWait").Value);
				Assert.True(FormDriver.Get<CheckBox>(form, "chkPataQuick").Checked);
				Assert.Equal(5, FormDriver.Get<NumericUpDown>(form, "numGakonPower").Value);
				Assert.Equal("むんく", FormDriver.Get<TabControl>(form, "tabMain").SelectedTab.Text);
			}
			File.Delete(file);
		}

		[Fact]
		public void CtrlASelectsAllOfATextBox()
		{
			using( FrmMain form = FormDriver.Open()){
				FormDriver.Get<TabControl>(form, "tabMain").SelectedTab = FormDriver.Get<TabPage>(form, "tpGakon");
				TextBox box = FormDriver.Get<TextBox>(form, "txtGakonBefore");
				box.Text = "がこんがこん";
				form.ActiveControl = box;
				box.Select(0, 0);
				// ProcessDialogKey is protected, hence reflection, and true means the form handled
				// the key. Select(0, 0) above empties the selection, so a full-length selection
				// can only come from the key.
				object handled = typeof(FrmMain).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(form, new object[]{Keys.Control | Keys.A});
				Assert.True((bool)handled);
				Assert.Equal(box.Text.Length, box.SelectionLength);
			}
		}
	}
}
