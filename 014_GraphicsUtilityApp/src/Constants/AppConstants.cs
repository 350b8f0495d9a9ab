/*
 * Application-wide paths: the folder under which the per-device value logs are written.
 */
using System;
using System.IO;

namespace GraphicsUtility.App.Constants;

public static class AppConstants
{
    public static readonly string LoggingPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GraphicsUtility", "Logs");
}
