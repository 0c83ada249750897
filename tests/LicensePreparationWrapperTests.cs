using Xunit;

namespace telneno.LicenseRequest.Tests
{
	public class LicensePreparationWrapperTests
	{
		[Fact]
		public void GenerateRequestWithoutLibraryFails()
		{
			string sError;
			Assert.False(new LicensePreparationWrapper().GenerateRequest("request.dlr", "name@example.com", out sError));
			Assert.Equal("Failed to load library", sError);
		}
	}
}
