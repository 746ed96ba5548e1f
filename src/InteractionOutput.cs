/*
 * Holds the state of one native interaction context: its handle, the handler that receives its
 * events, the synchronization context to post them on, and the latest output structure from the
 * native side. The IsBegin, IsInertia and IsEnd checks test bits of Data.InteractionFlags, so they
 * reflect whichever output was stored last. Alive starts true and is left to callers to clear.
 */
using System;
using System.Threading;

namespace fenmevik
{
    /// <summary>
    /// ネイティブインタラクションコンテキストの状態を保持するクラス
    /// </summary>
    internal class InteractionOutput
    {
        /// <summary>
        /// Callers overwrite this with each new output; the three flag checks read it and keep no
        /// state of their own.
        /// </summary>
        internal Win32.INTERACTION_CONTEXT_OUTPUT Data;

        private IntPtr _interactionContext;
        private IInteractionHandler _interactionHandler;
        private SynchronizationContext _syncContext;

        /// <summary>
        /// InteractionContextを取得します。
        /// </summary>
        internal IntPtr InteractionContext
        {
            get { return _interactionContext; }
        }

        internal bool IsBegin()
        {
            return ((Data.InteractionFlags & Win32.INTERACTION_FLAGS.BEGIN) != 0);
        }
        internal bool IsInertia()
        {
            return ((Data.InteractionFlags & Win32.INTERACTION_FLAGS.INERTIA) != 0);
        }
        internal bool IsEnd()
        {
            return ((Data.InteractionFlags & Win32.INTERACTION_FLAGS.END) != 0);
        }

        internal InteractionOutput(IntPtr interactionContext, IInteractionHandler interactionHandler, SynchronizationContext syncContext)
        {
            _interactionContext = interactionContext;
            _interactionHandler = interactionHandler;
            _syncContext = syncContext;
            this.Alive = true;
        }

        internal bool Alive
        {
            get;
            set;
        }

        internal IInteractionHandler InteractionHandler
        {
            get { return _interactionHandler; }
        }

        internal SynchronizationContext SyncContext
        {
            get { return _syncContext; }
        }
    }
}
