/*
 * Checks each conversion tab by filling its inputs, clicking its button through FormDriver.Click
 * and comparing the output with a fixed script or a rule.
 */
using System.Windows.Forms;
using Xunit;

namespace BottleTool.Tests
{
	public class TabTests
	{
		[Fact]
		public void PataPataScriptsTwoLinesAndColoursTheShared()
		{
			using( FrmMain form = FormDriver.Open()){
				RichTextBox h = FormDriver.Get<RichTextBox>(form, "txtPataH");
				RichTextBox u = FormDriver.Get<RichTextBox>(form, "txtPataU");
				h.Text = "abcdef";
				u.Text = "axcyz";
				FormDriver.Get<NumericUpDown>(form, "numPataWait").Value = 2;
				FormDriver.Get<CheckBox>(form, "chkPataQuick").Checked = true;
				FormDriver.Click(form, "tpPata", "btnPataGo");
				Assert.Equal(@"\_sa\_s\w2\_q\hb\ux\_q\w2\_sc\_s\w2\_q\hd\uy\_q\w2\_q\he\uz\_q\w2\hf", FormDriver.Get<TextBox>(form, "txtPataResult").Text);

				FormDriver.Click(form, "tpPata", "btnPataColor");
				/* Mono reads the last character's colour as that of the one before it, so both lines end on two unshared characters */
				Assert.Equal("Magenta Red Magenta Red Red Red ", Colours(h));
				Assert.Equal("Magenta Blue Magenta Blue Blue ", Colours(u));
			}
		}

		/// <summary>
		/// Moves the selection over each character in turn and lists its colour, each name followed
		/// by a space.
		/// </summary>
		static string Colours(RichTextBox box)
		{
			string names = "";
			for( int i = 0; i < box.TextLength; i++){
				box.Select(i, 1);
				names += box.SelectionColor.Name + " ";
			}
			return names;
		}

		[Fact]
		public void GakonAlternatesSurfacesAndEndsOnTen()
		{
			using( FrmMain form = FormDriver.Open()){
				FormDriver.Get<TextBox>(form, "txtGakonBefore").Text = "がこん";
				FormDriver.Get<NumericUpDown>(form, "numGakonPower").Value = 3;
				FormDriver.Click(form, "tpGakon", "btnGakonGo");
				// Surfaces 2000 and 2001 alternate before the characters, each followed by \w3
				// from numGakonPower, and the script ends on surface 10.
				Assert.Equal(@"\s[2000]が\w3\s[2001]こ\w3\s[2000]ん\w3\s[10]", FormDriver.Get<TextBox>(form, "txtGakonAfter").Text);
			}
		}

		[Fact]
		public void MunchAddsOnlyVowelsAfterKanaWithinItsPower()
		{
			using( FrmMain form = FormDriver.Open()){
				const string input = "かさZたんが";
				FormDriver.Get<TextBox>(form, "txtMunchBefore").Text = input;
				FormDriver.Get<NumericUpDown>(form, "numMunch").Value = 20;
				FormDriver.Click(form, "tpMunch", "btnMunchGo");
				string output = FormDriver.Get<TextBox>(form, "txtMunchAfter").Text;

				// Each input character must come next in the output, followed only by vowels: at
				// most 19 at power 20, and none after Z. Nothing may remain after the last one.
				int pos = 0;
				foreach( char c in input){
					Assert.Equal(c, output[pos++]);
					int added = 0;
					while( pos < output.Length && "あいうえおぁぃぅぇぉ".IndexOf(output[pos]) != -1){
						pos++;
						added++;
					}
					Assert.InRange(added, 0, c == 'Z' ? 0 : 19);
				}
				Assert.Equal(output.Length, pos);
			}
		}

		[Theory]
		[InlineData("v2", "ボトルメール1号", "┃━┏┃x")]
		[InlineData("v1", "ボトルメール1号", "┃━┏")]
		[InlineData("2ch", "ぱたぱたがこんあい", "カ")]
		public void MoaiEncodesAndDecodesBack(string mode, string text, string bad)
		{
			using( FrmMain form = FormDriver.Open()){
				TextBox japanese = FormDriver.Get<TextBox>(form, "txtMoaiJapanese");
				TextBox moai = FormDriver.Get<TextBox>(form, "txtMoaiMoai");
				FormDriver.Get<ComboBox>(form, "cboMoaiMode").SelectedItem = mode;
				japanese.Text = text;
				FormDriver.Click(form, "tpMoai", "btnMoaiJM");
				// Round trip: encoding must change the text, and decoding into the emptied box
				// must restore it.
				Assert.NotEqual(text, moai.Text);
				Assert.NotEqual("", moai.Text);
				japanese.Text = "";
				FormDriver.Click(form, "tpMoai", "btnMoaiMJ");
				Assert.Equal(text, japanese.Text);

				/* v2 and v1 fail on the symbols, 2ch on the text */
				if( mode == "2ch"){
					japanese.Text = text + bad;
					FormDriver.Click(form, "tpMoai", "btnMoaiJM");
					Assert.Equal("変換失敗", moai.Text);
				}else{
					moai.Text = bad;
					FormDriver.Click(form, "tpMoai", "btnMoaiMJ");
					Assert.Equal("変換失敗", japanese.Text);
				}
			}
		}

		[Fact]
		public void AboutShowsVersionAndMaker()
		{
			using( FrmMain form = FormDriver.Open()){
				FormDriver.Get<TabControl>(form, "tabMain").SelectedTab = FormDriver.Get<TabPage>(form, "tpAbout");
				// One or more dot-separated numbers, then an empty line and the maker line.
				Assert.Matches(@"^version \d+(\.\d+)*\r\n\r\nサンプル工房$", FormDriver.Get<Label>(form, "lblAbout").Text);
			}
		}
	}
}
