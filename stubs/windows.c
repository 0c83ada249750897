/* Stand-in for the two Windows calls of the program that Mono lacks on Linux:
 * CoInitializeSecurity of ole32.dll and LoadLibrary of kernel32.dll.
 * Built by src/LicenseRequest.csproj where the build isn't on Windows; reached through the dllmaps
 * of stubs/LicenseRequest.exe.config. */
#include <dlfcn.h>

/* There is no COM here, so there is no security to set up. */
int CoInitializeSecurity(void *pVoid, int cAuthSvc, void *asAuthSvc, void *pReserved1,
	int level, int impers, void *pAuthList, int dwCapabilities, void *pReserved3)
{
	return 0; /* S_OK */
}

/* Loads the library at the given path; NULL when it cannot. */
void *LoadLibrary(const char *lpFileName)
{
	return dlopen(lpFileName, RTLD_NOW);
}
