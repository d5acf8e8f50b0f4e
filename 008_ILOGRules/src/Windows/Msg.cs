namespace ILOG.Rules.Windows
{
	/// <summary>
	/// Window message identifiers, as <see cref="System.Windows.Forms.Message.Msg"/> carries them.
	/// </summary>
	public static class Msg
	{
		public const int WM_ACTIVATE = 0x0006;
		public const int WM_SETFOCUS = 0x0007;
		public const int WM_CLOSE = 0x0010;
		public const int WM_WINDOWPOSCHANGED = 0x0047;
		public const int WM_NCACTIVATE = 0x0086;
		public const int WM_LBUTTONDBLCLK = 0x0203;
	}
}
