// Stand-in for the tablet maker's camera library (INSCamera.DeviceManager, Resolution): capture preview, frame grab
// and overlay drawing, as QRRecognitionCamera.cs uses them. The camera here is a still picture: the file named by the
// environment variable FENMEVIK_CAMERA_IMAGE is served as every 640x480 frame. When it is unset or the file is
// missing there is no device. Focus and overlay calls do nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace INSCamera
{
	class Resolution
	{
		public int m_iWidth, m_iHeight;
		public Guid m_pGuidMediaSubType;
	}

	class DeviceInfo
	{
		public List<Resolution> m_listResolutions = new List<Resolution>();
	}

	class DeviceManager
	{
		public List<string> listDevice = new List<string>();
		public List<DeviceInfo> listDevicesInfo = new List<DeviceInfo>();
		public bool bStartPreview;
		private string picture = Environment.GetEnvironmentVariable("FENMEVIK_CAMERA_IMAGE");
		private byte[] frame;

		public DeviceManager()
		{
			if (File.Exists(picture))
			{
				listDevice.Add("Still picture (" + Path.GetFileName(picture) + ")");
				DeviceInfo device = new DeviceInfo();
				device.m_listResolutions.Add(new Resolution { m_iWidth = 640, m_iHeight = 480 });
				device.m_listResolutions.Add(new Resolution { m_iWidth = 1280, m_iHeight = 960 });
				listDevicesInfo.Add(device);
			}
		}

		// Loads the picture as a 640x480 24bpp (BGR) frame and shows it in the window; -1 when it cannot.
		public int startPreview(IntPtr hwnd, Rectangle clientRect, int camera, int width, int height, Guid subType, int mode)
		{
			try
			{
				Bitmap bmp = new Bitmap(640, 480, PixelFormat.Format24bppRgb);
				using (Image src = Image.FromFile(picture))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.DrawImage(src, 0, 0, 640, 480);
				}
				BitmapData data = bmp.LockBits(new Rectangle(0, 0, 640, 480), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				frame = new byte[640 * 480 * 3];
				Marshal.Copy(data.Scan0, frame, 0, frame.Length);
				bmp.UnlockBits(data);
				PictureBox box = Control.FromHandle(hwnd) as PictureBox;
				if (box != null)
				{
					box.SizeMode = PictureBoxSizeMode.StretchImage;
					box.Image = bmp;
				}
				bStartPreview = true;
				return 0;
			}
			catch (Exception)
			{
				return -1;
			}
		}

		public void stopPreview() { bStartPreview = false; }

		// Copies the current frame into the pre-processor's 640x480x3 buffer.
		public bool CaptureToCvMat(IntPtr mat)
		{
			if (!bStartPreview) return false;
			Marshal.Copy(frame, 0, mat, frame.Length);
			return true;
		}

		public bool checkFocusEnable() { return false; }
		public bool setFocusManual(int focus) { return false; }
		public int getFocusValue() { return 0; }
		public void UpdateOverlayBitmap() { }
		public void ResetOverlayBitmap(IntPtr hwnd) { }
		public void DrawSquare(Point leftTop, Point rightTop, Point rightBottom, Point leftBottom, int lineWidth, Color color) { }
		public void DrawRectangle(Rectangle rect, int lineWidth, Color color) { }
		public void RepaintVideo(IntPtr hwnd) { }
		public void Dispose() { }
	}
}
