/* Stand-in for Windows' shell32.dll, built into libshell32.so for Mono's [DllImport("shell32.dll")]:
 * ShellExecute starts a program, and SHGetFileInfo hands out a blank 32x32 icon made by libgdiplus,
 * which is what an icon handle is under Mono. */
#include <stdint.h>
#include <stdio.h>
#include <sys/wait.h>
#include <unistd.h>

/* ShellExecute: 2 (file not found) when the file is missing, else starts it with its parameters,
 * in dir when one is given, and returns 42: above 32 means it started. */
void *ShellExecute(void *hwnd, const char *op, const char *file, const char *params, const char *dir, int show)
{
    char path[4096], command[8192];
    if (file == NULL)
        return (void *)2;
    if (dir != NULL && *dir && file[0] != '/')
        snprintf(path, sizeof path, "%s/%s", dir, file);
    else
        snprintf(path, sizeof path, "%s", file);
    if (access(path, F_OK) != 0)
        return (void *)2;
    /* sh splits the parameters as a command line would; "$0" is the file itself. */
    snprintf(command, sizeof command, "exec \"$0\" %s", params ? params : "");
    pid_t child = fork();
    if (child < 0)
        return (void *)31;
    if (child == 0)
    {
        /* The grandchild runs the program, so nothing is left for the caller to wait on. */
        if (fork() == 0)
        {
            if (dir != NULL && *dir && chdir(dir) != 0)
                _exit(127);
            execl("/bin/sh", "sh", "-c", command, path, (char *)NULL);
            _exit(127);
        }
        _exit(0);
    }
    waitpid(child, NULL, 0);
    return (void *)42;
}

typedef struct
{
    uint32_t GdiplusVersion;
    void *DebugEventCallback;
    int SuppressBackgroundThread;
    int SuppressExternalCodecs;
} GdiplusStartupInput;

int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output[2]);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
int GdipCreateHICONFromBitmap(void *bitmap, void **hicon);
int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A

/* SHFILEINFO begins with the icon handle; nothing else in it is filled. */
typedef struct
{
    void *hIcon;
} SHFILEINFO;

/* SHGetFileInfo: any path and flags get the same blank 32x32 icon; non-zero means it was given. */
uintptr_t SHGetFileInfo(const char *path, uint32_t attributes, SHFILEINFO *psfi, uint32_t size, uint32_t flags)
{
    static int started;
    uintptr_t token;
    GdiplusStartupInput input = { 1, NULL, 1, 0 };
    void *output[2], *bitmap = NULL, *icon = NULL;
    if (!started && GdiplusStartup(&token, &input, output) != 0)
        return 0;
    started = 1;
    if (GdipCreateBitmapFromScan0(32, 32, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0)
        return 0;
    int status = GdipCreateHICONFromBitmap(bitmap, &icon);
    GdipDisposeImage(bitmap);
    if (status != 0)
        return 0;
    psfi->hIcon = icon;
    return 1;
}
