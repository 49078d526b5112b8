/* Stand-in for Windows' user32.dll, which Linux lacks: SetCursorPos, the one call the scripts
   import, pins nothing here and returns success. */
int SetCursorPos(int x, int y)
{
    (void)x;
    (void)y;
    return 1;
}
