// Stand-in for QrDecoder (the tablet maker's multi-QR decoder), decoding for real through ZXing.Net: every QR code in
// the frame is found and decoded, the texts are joined in reading order (rows top to bottom, left to right within a
// row), or in structured-append order where every code carries it, and one boundary square per code is given in
// preview coordinates (frame coordinates times xRatio, yRatio).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using ZXing;
using ZXing.Common;
using ZXing.Multi.QrCode.Internal;

namespace QrDecoder
{
	static class QrDecoder
	{
		// pixels: width x height, top-down rows of 3-byte BGR pixels. True when at least one code was decoded.
		public static unsafe bool DecodeMulti(bool flag, void* pixels, int width, int height, int channels, float xRatio, float yRatio,
			ref List<List<Point>> boundarySquares, ref string content)
		{
			byte[] bytes = new byte[width * height * channels];
			Marshal.Copy((IntPtr)pixels, bytes, 0, bytes.Length);
			BitMatrix image = new HybridBinarizer(new RGBLuminanceSource(bytes, width, height, RGBLuminanceSource.BitmapFormat.BGR24)).BlackMatrix;
			var hints = new Dictionary<DecodeHintType, object> { { DecodeHintType.TRY_HARDER, true }, { DecodeHintType.CHARACTER_SET, "Shift_JIS" } };
			Func<float, float, Point> scaled = (x, y) => new Point((int)(x * xRatio), (int)(y * yRatio));

			var codes = new List<Tuple<DecoderResult, List<Point>>>();
			foreach (DetectorResult found in new MultiDetector(image).detectMulti(hints))
			{
				DecoderResult code = new ZXing.QrCode.Internal.Decoder().decode(found.Bits, hints);
				if (code == null) continue;
				// The finder pattern centres come as bottom-left, top-left, top-right.
				ResultPoint bl = found.Points[0], tl = found.Points[1], tr = found.Points[2];
				codes.Add(Tuple.Create(code, new List<Point> { scaled(tl.X, tl.Y), scaled(tr.X, tr.Y), scaled(tr.X + bl.X - tl.X, tr.Y + bl.Y - tl.Y), scaled(bl.X, bl.Y) }));
			}

			if (codes.All(c => c.Item1.StructuredAppend))
			{
				codes = codes.OrderBy(c => c.Item1.StructuredAppendSequenceNumber).ToList();
			}
			else
			{
				// A code joins the row of the first code (highest top) that it overlaps vertically.
				codes = codes.OrderBy(c => c.Item2.Min(p => p.Y)).ToList();
				var ordered = new List<Tuple<DecoderResult, List<Point>>>();
				for (int i = 0, j; i < codes.Count; i = j)
				{
					int bottom = codes[i].Item2.Max(p => p.Y);
					for (j = i + 1; j < codes.Count && codes[j].Item2.Min(p => p.Y) < bottom; j++) { }
					ordered.AddRange(codes.GetRange(i, j - i).OrderBy(c => c.Item2.Min(p => p.X)));
				}
				codes = ordered;
			}

			boundarySquares = codes.Select(c => c.Item2).ToList();
			content = string.Concat(codes.Select(c => c.Item1.Text));
			return codes.Count > 0;
		}
	}
}
