using Microsoft.Win32;

namespace WlsVerify
{
	/// <summary>
	/// Hands the result of the verification on to the program that keeps its state under
	/// HKLM\software\cymelor\360dws, as the value WlsResult (1 passed, 0 not).
	/// </summary>
	public class ShareData
	{
		public static void WriteResult(bool bPass)
		{
			RegistryKey rWs = Registry.LocalMachine.OpenSubKey("software\\cymelor\\360dws", true);
			rWs.SetValue("WlsResult", bPass ? 1 : 0);
			rWs.Close();
		}
	}
}
