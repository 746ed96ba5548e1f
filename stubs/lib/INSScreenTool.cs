// Stand-in for INSScreenTool (the tablet maker's screen helper, namespace INSCamera): the logical screen size and
// scaling that camera.cs reads. Here: the primary screen's size, scaling 1.
using System.Windows.Forms;

namespace INSCamera
{
	static class INSScreenTool
	{
		public struct ScreenCaps
		{
			public float logicalScalingFactorW;
			public int LogicalScreenWidth, LogicalScreenHeight;
		}

		public static ScreenCaps GetScreenCaps()
		{
			return new ScreenCaps { logicalScalingFactorW = 1f, LogicalScreenWidth = Screen.PrimaryScreen.Bounds.Width, LogicalScreenHeight = Screen.PrimaryScreen.Bounds.Height };
		}
	}
}
