using System;
using System.Runtime.InteropServices;

namespace fenmevik
{
    /// <summary>
    /// Interaction-context declarations (interactioncontext.h) that InteractionOutput reads.
    /// </summary>
    internal static class Win32
    {
        [Flags]
        internal enum INTERACTION_FLAGS : uint
        {
            BEGIN = 0x00000001,
            END = 0x00000002,
            INERTIA = 0x00000008,
        }

        // Only the member InteractionOutput reads; the native structure has more.
        [StructLayout(LayoutKind.Sequential)]
        internal struct INTERACTION_CONTEXT_OUTPUT
        {
            internal INTERACTION_FLAGS InteractionFlags;
        }
    }
}
