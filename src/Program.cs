/*
 * Sets process-wide COM security before any window opens, then runs MainForm, so those settings
 * are in place for its WMI queries.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace telneno.LicenseRequest
{
	static class Program
	{
		/// <summary>
		/// Flag values for the capabilities argument of CoInitializeSecurity; only None is used
		/// here.
		/// </summary>
		public enum EoAuthnCap
		{
			None = 0x00,
			MutualAuth = 0x01,
			StaticCloaking = 0x20,
			DynamicCloaking = 0x40,
			AnyAuthority = 0x80,
			MakeFullSIC = 0x100,
			Default = 0x800,
			SecureRefs = 0x02,
			AccessControl = 0x04,
			AppID = 0x08,
			Dynamic = 0x10,
			RequireFullSIC = 0x200,
			AutoImpersonate = 0x400,
			NoCustomMarshal = 0x2000,
			DisableAAA = 0x1000
		}

		public enum RpcAuthnLevel
		{
			Default = 0,
			None = 1,
			Connect = 2,
			Call = 3,
			Pkt = 4,
			PktIntegrity = 5,
			PktPrivacy = 6
		}
	 
		public enum RpcImpLevel
		{
			Default = 0,
			Anonymous = 1,
			Identify = 2,
			Impersonate = 3,
			Delegate = 4
		}
	 
		[DllImport("ole32.dll")]
		public static extern int CoInitializeSecurity(IntPtr pVoid, 
		                               int cAuthSvc, IntPtr asAuthSvc, IntPtr pReserved1, 
		                               RpcAuthnLevel level,
		                               RpcImpLevel impers,
		                               IntPtr pAuthList,
		                               EoAuthnCap dwCapabilities , 
		                               IntPtr pReserved3 );

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// COM accepts this call once per process, so it must come before the first COM use. A
			// value of -1 lets COM pick the authentication services, Connect authenticates only
			// when a connection is made, and Impersonate lets servers act as this user. The
			// returned HRESULT is ignored.
			CoInitializeSecurity(IntPtr.Zero, -1, IntPtr.Zero, IntPtr.Zero, RpcAuthnLevel.Connect, RpcImpLevel.Impersonate, IntPtr.Zero, EoAuthnCap.None, IntPtr.Zero);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
