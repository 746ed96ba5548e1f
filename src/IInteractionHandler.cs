using System.Windows.Forms;

namespace fenmevik
{
    /// <summary>
    /// インタラクションハンドラです。
    /// </summary>
    internal interface IInteractionHandler
    {
        /// <summary>
        /// インタラクションイベントを処理します。
        /// </summary>
        /// <param name="output">出力情報</param>
        void ProcessInteractionEvent(InteractionOutput output);
    }
}
