// Stand-in for INSQRCodeImagePreProcessorNet (the tablet maker's OpenCV image pre-processor) with the members
// QRRecognitionCamera.cs calls. Its "Mat" is one 640x480x3 (BGR) frame buffer; its fallback finder finds no codes.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace INSQRCodeImagePreProcessorNet
{
	class QRCodeBoundarySquareNet
	{
		public Point mLeftTop, mRightTop, mRightBottom, mLeftBottom;
	}

	class QRCodesInfoNet
	{
		public List<QRCodeBoundarySquareNet> mExBoundarySquareList = new List<QRCodeBoundarySquareNet>();
		public List<Bitmap> mImageList = new List<Bitmap>();
	}

	unsafe class QRCodeImagePreProcessorNet
	{
		private const int MatSize = 640 * 480 * 3;
		private IntPtr mat = System.Runtime.InteropServices.Marshal.AllocHGlobal(MatSize);
		public QRCodesInfoNet mQRCodesInfoNet = new QRCodesInfoNet();

		public void SetImageDrawingSize(int width, int height) { }
		public IntPtr GetMatPointer() { return mat; }
		public void* GetMatImageDataPointer() { return mat.ToPointer(); }

		// Copies a 24bpp frame into the Mat.
		public bool CaptureToCvMat(IntPtr matPointer, IntPtr pixels, int width, int height)
		{
			Buffer.MemoryCopy(pixels.ToPointer(), matPointer.ToPointer(), MatSize, width * height * 3);
			return true;
		}

		public bool FindQRCodesInfo(int count) { return false; }
	}
}
