// Stand-in for Qr.Core (a QR library of the tablet maker): only `using Qr.Core;` refers to it, so the namespace needs one type.
namespace Qr.Core
{
	static class QrCoreNamespace { }
}
