namespace FirstKeysGui.Utils
{
	using System.Runtime.InteropServices;
	using System.Text;

	public static class GetSharedDocsFolder
	{
		// This function takes an integer Nr and returns the specified folder

		[DllImport("shell32.dll")]
		private static extern int SHGetFolderPath(System.IntPtr hwndOwner, int nFolder, System.IntPtr hToken,
												  uint dwFlags, [Out] StringBuilder pszPath);

		// Returns the path of Shared Documents
		public static string GetCommonDocumentsFolder()
		{
			const int CSIDL_COMMON_DOCUMENTS = 0x2e;
			// 260 characters is the Windows MAX_PATH buffer size that SHGetFolderPath writes into.
			StringBuilder SharedDocsPath = new StringBuilder(260);
			// Null owner and token with flag 0 ask for the current all-users folder, not a
			// per-user one.
			SHGetFolderPath(System.IntPtr.Zero, CSIDL_COMMON_DOCUMENTS,
							System.IntPtr.Zero, 0, SharedDocsPath);
			return SharedDocsPath.ToString();
		}

		// Returns the path of Shared Pictures
		public static string GetCommonPicturesFolder()
		{
			const int CSIDL_COMMON_PICTURES = 0x36;
			StringBuilder SharedPicturesPath = new StringBuilder(260);
			SHGetFolderPath(System.IntPtr.Zero, CSIDL_COMMON_PICTURES,
				System.IntPtr.Zero, 0, SharedPicturesPath);
			return SharedPicturesPath.ToString();
		}
	}
}
