using System.Text;

namespace Main
{
	/// <summary>
	/// The home scene's exception log, as text for the debug menu's copy button
	/// (AcConfigMenuContentDebugCopySocketLog puts it after the socket log).
	/// </summary>
	public static class MainExceptionLog
	{
		static readonly StringBuilder log = new StringBuilder();

		public static string CopyClipBoard()
		{
			return log.ToString();
		}
	}
}
