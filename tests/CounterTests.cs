/*
 * Tests the counter tab against a local HTTP server that the form reaches as its web proxy. The
 * first test serves a page listing two days of this month and checks the request line and the
 * summary. The second points the proxy at a closed port and checks the failure text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BottleTool.Tests
{
	public class CounterTests
	{
		/// <summary>
		/// Also requires btnCountGo to be enabled again once the click returns, so the run has
		/// ended before the result is read.
		/// </summary>
		static string Count(FrmMain form, string targets)
		{
			FormDriver.Get<TextBox>(form, "txtCountSetting").Text = targets;
			FormDriver.Click(form, "tpCounter", "btnCountGo");
			Assert.True(FormDriver.Get<Button>(form, "btnCountGo").Enabled);
			return FormDriver.Get<TextBox>(form, "txtCountResult").Text;
		}

		[Fact]
		public void CountsTheMonthAndTheTargets()
		{
			DateTime now = DateTime.Now;
			// Today gets 7 bottles and another day gets 3. That day is the 1st, or the 2nd when
			// today is the 1st, so the two dates differ. On the 15th, for example, first = 1 with
			// 3 and last = 15 with 7.
			int other = now.Day == 1 ? 2 : 1;
			int first = Math.Min(now.Day, other), last = Math.Max(now.Day, other);
			string page = "<html>\n総数: 1234\n" +
				now.ToString("yy/MM/") + first.ToString("00") + "\n全チャンネル: " + (first == other ? 3 : 7) + "\n" +
				now.ToString("yy/MM/") + last.ToString("00") + "\n全チャンネル: " + (last == other ? 3 : 7) + "\n";

			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			string request = null;
			Thread serve = new Thread(() => {
				try{
					// Exactly four connections are answered, one per Count call. server.Stop in
					// the finally makes a pending accept throw the SocketException caught below.
					for( int i = 0; i < 4; i++)
						using( TcpClient client = server.AcceptTcpClient()){
							NetworkStream stream = client.GetStream();
							StreamReader reader = new StreamReader(stream);
							if( i == 0)
								request = reader.ReadLine();
							while( reader.ReadLine() != "") {}
							byte[] body = Encoding.GetEncoding("Shift_JIS").GetBytes(page);
							byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n");
							stream.Write(head, 0, head.Length);
							stream.Write(body, 0, body.Length);
						}
				}catch(SocketException){
				}
			});
			serve.Start();
			// Through this proxy the request goes to the listener, so its request line carries the
			// absolute URL checked below.
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
			try{
				using( FrmMain form = FormDriver.Open()){
					string result = Count(form, "500\r\n2000\n\nabc");
					/* each count lets its connection go, so later ones are not kept waiting */
					for( int i = 1; i < 4; i++)
						Assert.Equal(result, Count(form, "500\r\n2000\n\nabc"));
					Assert.Equal("GET http://bottle.example/viewlog2.cgi?year=" + now.Year + "&month=" + now.Month + " HTTP/1.1", request);
					// The newest date comes first, and 2000 − 1234 = 766 bottles remain. No line
					// is expected for 500, which the total has passed, nor for the blank line and
					// abc.
					Assert.Equal("総瓶数：1234\r\n今日の瓶数：7\r\n2000瓶まであと766瓶\r\n------------\r\n" +
						now.ToString("yyyy/MM/") + last.ToString("00") + " 0" + (last == other ? 3 : 7) + "瓶\r\n" +
						now.ToString("yyyy/MM/") + first.ToString("00") + " 0" + (first == other ? 3 : 7) + "瓶\r\n", result);
				}
			}finally{
				server.Stop();
			}
		}

		[Fact]
		public void ShowsTheFailureWhenNothingListens()
		{
			// Starting and then stopping a listener leaves a port with nothing listening, so the
			// connection fails.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
			using( FrmMain form = FormDriver.Open())
				Assert.StartsWith("通信に失敗:", Count(form, "100"));
		}
	}
}
