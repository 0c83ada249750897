/* Stand-in for D-BOX's native LicensePreparation library, which can't be had here.
 * Built by src/LicenseRequest.csproj as LicensePreparation64.dll (LicensePreparation32.dll on a 32-bit
 * system) where the build isn't on Windows. It writes a plain-text license request; it makes no key
 * and checks no licence. */
#include <errno.h>
#include <stdbool.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

bool GenerateLicenceRequest(const char *sFilePath, const char *sAccount, char *sErrorMsg, int nErrorMsgSize)
{
	char sHostName[256] = "";
	FILE *pFile = fopen(sFilePath, "w");

	if (pFile == NULL)
	{
		snprintf(sErrorMsg, nErrorMsgSize, "%s", strerror(errno));
		return false;
	}
	gethostname(sHostName, sizeof(sHostName) - 1);
	fprintf(pFile, "D-BOX Motion Engine license request\nAccount: %s\nComputer: %s\n", sAccount, sHostName);
	if (fclose(pFile) != 0)
	{
		snprintf(sErrorMsg, nErrorMsgSize, "%s", strerror(errno));
		return false;
	}
	return true;
}
