/*
 * Stand-in for Windows' shell32.dll on this machine, not the Windows library. Mono loads it for
 * shell32.dll through LD_LIBRARY_PATH=stubs. It gives FindExecutable as far as this machine
 * can open files: Mono's Process.Start with UseShellExecute runs executable files only, so only
 * they have an associated program, which is the file itself, as Windows answers for a program.
 */
#include <stdio.h>
#include <unistd.h>
#include <sys/stat.h>

#define SE_ERR_FNF 2
#define SE_ERR_NOASSOC 31
#define MAX_PATH 260
#define FOUND 33 /* any value above 32 means success */

/* Above 32 on success, as Windows returns; result receives the executable's path. */
long FindExecutable(const char *lpFile, const char *lpDirectory, char *lpResult)
{
    struct stat st;
    (void)lpDirectory;
    if (stat(lpFile, &st) != 0)
        return SE_ERR_FNF;
    if (S_ISREG(st.st_mode) && access(lpFile, X_OK) == 0)
    {
        snprintf(lpResult, MAX_PATH, "%s", lpFile);
        return FOUND;
    }
    return SE_ERR_NOASSOC;
}
