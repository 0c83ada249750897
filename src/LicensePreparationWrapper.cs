/*
 * Loads a native library matching the process bitness from the folder of the executing assembly
 * and exposes its request-generation export through one delegate. Initialize must run first,
 * because it picks the 32- or 64-bit import. GenerateRequest then calls through that delegate and
 * returns the native result along with any error text.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;


namespace telneno.LicenseRequest
{
	public class LicensePreparationWrapper
	{
		const string LIB_NAME32 = "LicensePreparation32.dll";
		const string LIB_NAME64 = "LicensePreparation64.dll";

		public LicensePreparationWrapper()
		{
			m_fGenerateRequest = null;
		}
		
		public bool Initialize()
		{
			string sLibraryPath = Path.Combine(
				Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
				Environment.Is64BitProcess ? LIB_NAME64 : LIB_NAME32);

			// Loading by full path first lets the later imports, which name only the bare file,
			// bind to the module already in the process. If this load fails, the delegate stays
			// null and Initialize returns false.
			if (LoadLibrary(sLibraryPath) != IntPtr.Zero)
			{
				m_fGenerateRequest = Environment.Is64BitProcess ?
					new Func<string, string, StringBuilder, int, bool>(GenerateLicenceRequest64) :
					new Func<string, string, StringBuilder, int, bool>(GenerateLicenceRequest32);
			}
			
			return (m_fGenerateRequest != null);
		}
		public bool GenerateRequest(string sFilePath, string sAccount, out string sErrorMsg)
		{
			bool bSuccess = false;
			
			if (m_fGenerateRequest != null)
			{
				// The native side gets the builder's capacity, 128, as its buffer size, and an
				// empty result becomes a null message.
				StringBuilder oBuilder = new StringBuilder(128);
				bSuccess = m_fGenerateRequest(sFilePath, sAccount, oBuilder, oBuilder.Capacity);
				sErrorMsg = oBuilder.Length > 0 ? oBuilder.ToString() : null;
			}
			else
			{
				sErrorMsg = "Failed to load library";
			}
			
    		return bSuccess;
		}
		
		private Func<string, string, StringBuilder, int, bool> m_fGenerateRequest;
		
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport(LIB_NAME32, EntryPoint = "GenerateLicenceRequest", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool GenerateLicenceRequest32(
			[MarshalAs(UnmanagedType.LPStr)]	string sFilePath,
			[MarshalAs(UnmanagedType.LPStr)]	string sAccount,
			StringBuilder	sErrorMsg,
			int				nErrorMsgSize);

		[DllImport(LIB_NAME64, EntryPoint = "GenerateLicenceRequest", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool GenerateLicenceRequest64(
			[MarshalAs(UnmanagedType.LPStr)]	string sFilePath,
			[MarshalAs(UnmanagedType.LPStr)]	string sAccount,
			StringBuilder	sErrorMsg,
			int				nErrorMsgSize);
	};
}
