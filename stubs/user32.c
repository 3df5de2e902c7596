/* Stand-in for Windows' user32.dll, built into libuser32.so for Mono's [DllImport("user32.dll")]:
 * DestroyIcon frees an icon handle, which under Mono is a libgdiplus image. */
int GdipDisposeImage(void *image);

int DestroyIcon(void *icon)
{
    return icon != 0 && GdipDisposeImage(icon) == 0;
}
