/* Stand-in for the Windows shell: shell32.dll's ShellExecuteA and user32's GetDesktopWindow, the
   two functions MainForm.ShowHelpManual calls to open EurekaDigitalManual.pdf. The host's build
   compiles it into libshell32.so beside EurekaDigital.exe, and the dllmap lines in
   EurekaDigital.exe.config lead Mono's P/Invokes to it. The file goes to the desktop's opener,
   xdg-open; where there is none the request is printed and SE_ERR_NOASSOC returned, as the shell
   does for a file no program is associated with. */
#include <spawn.h>
#include <stdio.h>

extern char **environ;

unsigned int GetDesktopWindow(void)
{
    return 1;
}

unsigned int ShellExecuteA(unsigned int hWnd, const char *op, const char *file,
                           const char *params, const char *dir, unsigned int show)
{
    char *argv[] = { "xdg-open", (char *)file, NULL };
    pid_t pid;

    if (posix_spawnp(&pid, "xdg-open", NULL, NULL, argv, environ) == 0)
    {
        return 42; /* above 32 means success */
    }
    printf("ShellExecute %s %s: there is no xdg-open to open it\n", op, file);
    fflush(stdout);
    return 31; /* SE_ERR_NOASSOC */
}
