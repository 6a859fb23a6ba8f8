namespace FirstKeysGui
{
	using System.Windows;

	/// <summary>
	/// The form of MouseEventArgs.GetPosition and DragEventArgs.GetPosition, so that one hit test
	/// serves both mouse and drag events.
	/// </summary>
	public delegate Point GetPositionDelegate(IInputElement relativeTo);
}

namespace FirstKeysGui.Utils.MousePosition
{
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Mouse.GetPosition is not updated while DragDrop.DoDragDrop runs, so the position is read
	/// from the cursor itself.
	/// </summary>
	public static class MousePosition
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct Win32Point
		{
			public int X;
			public int Y;
		}

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GetCursorPos(ref Win32Point point);

		/// <summary>
		/// The cursor position relative to the visual.
		/// </summary>
		public static Point CorrectGetPosition(Visual relativeTo)
		{
			Win32Point point = new Win32Point();
			GetCursorPos(ref point);
			return relativeTo.PointFromScreen(new Point(point.X, point.Y));
		}
	}
}
