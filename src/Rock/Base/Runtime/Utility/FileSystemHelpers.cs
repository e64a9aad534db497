/*
 * Wraps Directory.GetDirectories and Directory.GetFiles in try-pattern methods that return false
 * instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class FileSystemHelpers
{
    public static bool TryGetDirectories(string path, out string[] dirs)
    {
        try
        {
            dirs = Directory.GetDirectories(path);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            dirs = null;
            return false;
        }
    }

    public static bool TryGetFiles(string path, out string[] files)
    {
        try
        {
            files = Directory.GetFiles(path);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            files = null;
            return false;
        }
    }
}
