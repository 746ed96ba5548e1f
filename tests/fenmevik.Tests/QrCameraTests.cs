using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using fenmevik;
using fenmevik.Common;
using Xunit;
using ZXing;
using ZXing.QrCode;

namespace fenmevik.Tests
{
	/// <summary>
	/// The new-car panel's QR button where the external reader is not installed: the camera form reads the picture that
	/// the stand-in camera serves (FENMEVIK_CAMERA_IMAGE). The form uses that camera on Windows build 10586, which Mono
	/// reads from MONO_REGISTRY_PATH: the test process must start with MONO_REGISTRY_PATH=stubs/registry.
	/// </summary>
	[Collection("FENMEVIK_DRIVE")]
	public class QrCameraTests : IDisposable
	{
		// the ordinary-car (5 codes) record of camera.cs's test button
		private const string Record = "2/-/121000017/140311/0703/DAA-NHW20/0076/- /- /0050/10/096/2/0/H/0001/-   /070302/012/水戸 335ほ5500/A/NHW20-3246685/1NZ-3CM/1";
		private readonly string drive = Path.Combine(Path.GetTempPath(), "fenmevik-qr-" + Guid.NewGuid().ToString("N"));
		private readonly List<string> messages = new List<string>();

		public QrCameraTests()
		{
			Directory.CreateDirectory(drive);
			Environment.SetEnvironmentVariable("FENMEVIK_DRIVE", drive);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("FENMEVIK_CAMERA_IMAGE", null);
			Directory.Delete(drive, true);
		}

		/// <summary>A 640x480 picture of the record cut into `count` codes side by side (Shift_JIS, no ECI).</summary>
		private void PointCameraAt(int count)
		{
			string picture = Path.Combine(drive, "certificate.png");
			int len = (Record.Length + count - 1) / count, size = 600 / count;
			BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE,
				Options = new QrCodeEncodingOptions { CharacterSet = "Shift_JIS", DisableECI = true, Margin = 1, Width = size, Height = size } };
			using (Bitmap bmp = new Bitmap(640, 480))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					for (int i = 0; i < count; i++)
						g.DrawImage(writer.Write(Record.Substring(i * len, Math.Min(len, Record.Length - i * len))), 20 + i * size, 100 + i % 2 * 10);
				}
				bmp.Save(picture);
			}
			Environment.SetEnvironmentVariable("FENMEVIK_CAMERA_IMAGE", picture);
		}

		/// <summary>
		/// Clicks the QR button of the panel as the program builds it on a tablet. A timer answers each message box,
		/// noting its text, and closes a camera form still open after 20 s.
		/// </summary>
		private panel_add_car ClickQrButton()
		{
			Program.forpc = false;
			panel_add_car panel = new panel_add_car();
			panel.ClearData();
			Form host = new Form();
			host.Controls.Add(panel);
			host.Show();
			DateTime giveUp = DateTime.Now.AddSeconds(20);
			Timer answer = new Timer { Interval = 100 };
			answer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (f is imessage)
					{
						messages.Add(((Label)typeof(imessage).GetField("lblMessage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).Text);
						f.DialogResult = DialogResult.OK;
					}
					else if (f is camera && DateTime.Now > giveUp)
						f.Close();
				}
			};
			answer.Start();
			((ibutton)Field(panel, "btnFromCamera")).PerformClick();
			answer.Stop();
			return panel;
		}

		private static object Field(panel_add_car panel, string name)
		{
			return typeof(panel_add_car).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
		}

		[Fact]
		public void FiveCodesOfTheCertificateFillTheCarFields()
		{
			PointCameraAt(5);
			panel_add_car panel = ClickQrButton();

			Assert.Empty(messages);
			Assert.Equal(new[] { "水戸 335ほ5500", "NHW20-3246685", "12100", "0017", "DAA-NHW20", "1NZ-3CM" },
				new[] { "number", "shatai", "sitei", "ruibetu", "katasiki", "engine" }.Select(n => ((itextbox)Field(panel, n)).Text));
			Assert.Equal(new DateTime(2014, 3, 11), ((idatepicker)Field(panel, "yukoukigen")).Value);
			Assert.Equal(new DateTime(2007, 3, 1), ((idatepicker)Field(panel, "syonendo")).Value);
		}

		[Fact]
		public void TwoCodesAreNoCertificateAndTheUserIsTold()
		{
			PointCameraAt(2);
			panel_add_car panel = ClickQrButton();

			Assert.Equal(new[] { "QRコードの情報を読み取れませんでした。" }, messages);
			Assert.Equal("", ((itextbox)Field(panel, "number")).Text);
		}

		[Fact]
		public void WithoutCameraTheUserIsToldAndThePanelStaysUsable()
		{
			panel_add_car panel = ClickQrButton();

			Assert.Equal(new[] { "カメラの初期化を失敗しました" }, messages);
			Assert.Empty(Application.OpenForms.OfType<camera>());
			Assert.True(panel.Visible && panel.Enabled && !panel.IsDisposed);
		}
	}
}
