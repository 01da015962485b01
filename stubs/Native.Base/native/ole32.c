/* Stand-in for the ole32.dll calls these parts make (no COM runtime here).
 * CoGetCurrentProcess: a number that identifies the calling process (the process id).
 * CoFreeUnusedLibraries: no COM servers are ever loaded, so there is nothing to unload. */
#include <unistd.h>

unsigned int CoGetCurrentProcess(void)
{
    return (unsigned int)getpid();
}

void CoFreeUnusedLibraries(void)
{
}
