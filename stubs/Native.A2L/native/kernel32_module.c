/* Stand-in for the module functions of kernel32.dll that FunctionLibrary's COMSupport calls
   (LoadLibrary, GetProcAddress, FreeLibrary), on the dynamic loader of this system. */
#include <dlfcn.h>
#include <stddef.h>

void *LoadLibrary(const char *filename)
{
    if (filename == NULL)
        return NULL;
    return dlopen(filename, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *handle, const char *procedure)
{
    if (handle == NULL || procedure == NULL)
        return NULL;
    return dlsym(handle, procedure);
}

int FreeLibrary(void *handle)
{
    if (handle == NULL)
        return 0;
    return dlclose(handle) == 0;
}
