// Stand-in for DirectShowLib (+ DirectShowLib.DMO), the .NET wrapper of the Windows DirectShow camera API.
// Only the types and members camera.cs uses. It sees no camera device: DsDevice.GetDevicesOfCat returns none,
// so camera.BuildGraph fails as on a machine without a camera; the filters it would build are not here.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
	interface IBaseFilter { }
	interface IPin { }
	interface IMediaSample { }
	interface IAMVideoControl { }
	interface IGraphBuilder { }
	interface IFilterGraph2 : IGraphBuilder
	{
		int AddFilter(IBaseFilter filter, string name);
		int Connect(IPin pinOut, IPin pinIn);
		int AddSourceFilterForMoniker(IMoniker moniker, IBindCtx ctx, string name, out IBaseFilter filter);
	}
	interface ICaptureGraphBuilder2 { int SetFiltergraph(IGraphBuilder graph); }
	interface IMediaControl { int Run(); int StopWhenReady(); }
	interface ISampleGrabberCB
	{
		int SampleCB(double sampleTime, IMediaSample sample);
		int BufferCB(double sampleTime, IntPtr buffer, int bufferLen);
	}
	interface ISampleGrabber { int SetMediaType(AMMediaType media); int SetCallback(ISampleGrabberCB callback, int whichMethod); }
	interface IAMStreamConfig { int GetFormat(out AMMediaType media); int SetFormat(AMMediaType media); }
	interface IAMCameraControl
	{
		int GetRange(CameraControlProperty property, out int min, out int max, out int step, out int deflt, out CameraControlFlags flags);
		int Set(CameraControlProperty property, int value, CameraControlFlags flags);
	}
	interface IVMRFilterConfig9 { int SetNumberOfStreams(int streams); int SetRenderingMode(VMR9Mode mode); }
	interface IVMRWindowlessControl9
	{
		int SetVideoClippingWindow(IntPtr hwnd);
		int SetVideoPosition(DsRect source, DsRect dest);
		int SetAspectRatioMode(VMR9AspectRatioMode mode);
	}
	interface IVMRMixerBitmap9 { int SetAlphaBitmap(ref VMR9AlphaBitmap bitmap); }
	interface IVideoWindow
	{
		int put_Owner(IntPtr owner);
		int put_WindowStyle(WindowStyle style);
		int put_Visible(OABool visible);
		int SetWindowPosition(int left, int top, int width, int height);
	}
	interface IDMOWrapperFilter { int Init(Guid clsidDMO, Guid catDMO); }

	// The graph objects a machine without a camera still has; nothing can be added to the graph.
	class FilterGraph : IFilterGraph2
	{
		const int E_NOTIMPL = unchecked((int)0x80004001);
		/// <summary>
		/// Every method of this graph returns E_NOTIMPL, so DsError.ThrowExceptionForHR throws on
		/// any filter add, connect or source load in this stub, whereas the DirectShow filter graph
		/// manager carries them out and returns a success code.
		/// </summary>
		public int AddFilter(IBaseFilter filter, string name) { return E_NOTIMPL; }
		public int Connect(IPin pinOut, IPin pinIn) { return E_NOTIMPL; }
		public int AddSourceFilterForMoniker(IMoniker moniker, IBindCtx ctx, string name, out IBaseFilter filter) { filter = null; return E_NOTIMPL; }
	}
	class CaptureGraphBuilder2 : ICaptureGraphBuilder2 { public int SetFiltergraph(IGraphBuilder graph) { return 0; } }
	class SmartTee { }
	class DMOWrapperFilter { }
	class SampleGrabber { }
	class VideoMixingRenderer9 { }

	class DsDevice
	{
		public IMoniker Mon { get; private set; }
		public static DsDevice[] GetDevicesOfCat(Guid category) { return new DsDevice[0]; }
	}
	class DsROTEntry : IDisposable { public void Dispose() { } }

	static class DsError
	{
		public static void ThrowExceptionForHR(int hr) { if (hr < 0) Marshal.ThrowExceptionForHR(hr); }
	}
	/// <summary>
	/// Does nothing in this stub, while DirectShowLib frees the media type's format block.
	/// </summary>
	static class DsUtils { public static void FreeAMMediaType(AMMediaType media) { } }
	static class DsFindPin
	{
		/// <summary>
		/// These lookups always return null in this stub, whereas DirectShowLib searches the
		/// filter's pins and returns the matching one.
		/// </summary>
		public static IPin ByCategory(IBaseFilter filter, Guid category, int index) { return null; }
		public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index) { return null; }
		public static IPin ByName(IBaseFilter filter, string name) { return null; }
	}

	static class FilterCategory { public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86"); }
	static class PinCategory
	{
		public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");
		public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
		public static readonly Guid Still = new Guid("fb6c428a-0353-11d1-905f-0000c0cc16ba");
	}
	static class MediaType { public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71"); }
	static class MediaSubType { public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770"); }
	static class FormatType { public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a"); }

	class AMMediaType { public Guid majorType, subType, formatType; public IntPtr formatPtr; }
	[StructLayout(LayoutKind.Sequential)]
	class BitmapInfoHeader { public int Width, Height; public short BitCount; }
	[StructLayout(LayoutKind.Sequential)]
	class VideoInfoHeader { public BitmapInfoHeader BmiHeader = new BitmapInfoHeader(); }
	class DsRect
	{
		public int left, top, right, bottom;
		public DsRect(int left, int top, int right, int bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
		public static DsRect FromRectangle(Rectangle r) { return new DsRect(r.Left, r.Top, r.Right, r.Bottom); }
	}
	struct NormalizedRect
	{
		public float left, top, right, bottom;
		public NormalizedRect(float left, float top, float right, float bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
	}
	struct VMR9AlphaBitmap
	{
		public VMR9AlphaBitmapFlags dwFlags;
		public IntPtr hdc;
		public DsRect rSrc;
		public NormalizedRect rDest;
		public float fAlpha;
		public VMRMixerPrefs dwFilterMode;
	}

	enum PinDirection { Input, Output }
	enum CameraControlProperty { Focus = 6 }
	[Flags] enum CameraControlFlags { None = 0, Manual = 2 }
	enum VMR9Mode { Windowless = 2 }
	enum VMR9AspectRatioMode { None = 0 }
	[Flags] enum VMR9AlphaBitmapFlags { hDC = 2, SrcColorKey = 8, FilterMode = 0x20 }
	[Flags] enum VMRMixerPrefs { PointFiltering = 0x20 }
	[Flags] enum WindowStyle { ClipChildren = 0x02000000, ClipSiblings = 0x04000000, Child = 0x40000000 }
	enum OABool { True = -1 }
}

namespace DirectShowLib.DMO
{
	interface IMediaParams { int SetParam(int paramIndex, MPData value); }
	interface IMediaParamInfo
	{
		int GetParamCount(out int count);
		int GetParamInfo(int paramIndex, out ParamInfo info);
		int GetParamText(int paramIndex, out IntPtr text);
		int GetCurrentTimeFormat(out Guid format, out int timeData);
		int GetSupportedTimeFormat(int formatIndex, out Guid format);
	}
	interface IEnumDMO { int Next(int count, Guid[] clsids, string[] names, IntPtr fetched); }
	struct ParamInfo { }
	struct MPData { public int vInt; }
	class DMOPartialMediatype { }
	enum DMOEnumerator { None = 0 }
	static class DMOCategory { public static readonly Guid VideoEffect = new Guid("d990ee14-776c-4723-be46-3da2f56f10b9"); }
	static class DMOError
	{
		public static void ThrowExceptionForHR(int hr) { if (hr < 0) Marshal.ThrowExceptionForHR(hr); }
	}
	static class DMOUtils
	{
		public static int DMOEnum(Guid category, DMOEnumerator flags, int inTypes, DMOPartialMediatype[] inTypesList,
			int outTypes, DMOPartialMediatype[] outTypesList, out IEnumDMO enumDMO)
		{
			// Gives E_NOTIMPL and no enumerator in this stub, unlike DirectShowLib, which asks
			// Windows for the DMOs registered in the category.
			enumDMO = null;
			return unchecked((int)0x80004001);
		}
	}
}
