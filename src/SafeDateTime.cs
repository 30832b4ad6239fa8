/*
 * Exposes the current UTC time by returning DateTime.UtcNow unchanged.
 */
using System;

public static class SafeDateTime
{
    public static DateTime UtcNow
    {
        get { return DateTime.UtcNow; }
    }
}
