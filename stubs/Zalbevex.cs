// Stand-in for the Zalbevex verification service, outside code that can't be had here. It never
// verifies: IsVerifyed() is always false and onverification is never called by the stand-in.
using System;

public class Zalbevex
{
    public static Zalbevex instance = new Zalbevex();

    public Action onverification;

    public static bool IsVerifyed()
    {
        return false;
    }
}
