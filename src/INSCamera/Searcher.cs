using System.Windows.Forms;

namespace INSCamera
{
    // 認識完了
    internal delegate void RecognizedDelegate(int count, string strRecognized);
}
