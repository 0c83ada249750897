/*
 * Tests LicensePreparationWrapper.GenerateRequest in three cases. After Initialize, it writes a
 * request file that contains the account. Into a folder that does not exist, it fails with the
 * system's text for that error. Without Initialize, it fails with "Failed to load library".
 */
using System.IO;
using Xunit;

namespace telneno.LicenseRequest.Tests
{
	public class LicensePreparationWrapperTests
	{
		[Fact]
		public void GenerateRequestWritesTheRequestFile()
		{
			string sFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dlr");
			LicensePreparationWrapper oWrapper = new LicensePreparationWrapper();
			string sError;

			Assert.True(oWrapper.Initialize());
			Assert.True(oWrapper.GenerateRequest(sFilePath, "name@example.com", out sError));
			Assert.Null(sError);
			Assert.Contains("name@example.com", File.ReadAllText(sFilePath));
			File.Delete(sFilePath);
		}

		[Fact]
		public void GenerateRequestIntoMissingFolderFailsWithReason()
		{
			// The random folder is never created, so the request file has no parent directory.
			string sFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "request.dlr");
			LicensePreparationWrapper oWrapper = new LicensePreparationWrapper();
			string sError;

			oWrapper.Initialize();
			Assert.False(oWrapper.GenerateRequest(sFilePath, "name@example.com", out sError));
			Assert.Equal("No such file or directory", sError);
		}

		[Fact]
		public void GenerateRequestWithoutLibraryFails()
		{
			string sError;
			// Initialize is not called first, so the library is never loaded.
			Assert.False(new LicensePreparationWrapper().GenerateRequest("request.dlr", "name@example.com", out sError));
			Assert.Equal("Failed to load library", sError);
		}
	}
}
