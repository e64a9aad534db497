using System;
using System.Collections.ObjectModel;

/// <summary>
/// The command line arguments of the process.
/// </summary>
public static class CommandLineArguments
{
    public static readonly ReadOnlyCollection<string> Arguments = new ReadOnlyCollection<string>(Environment.GetCommandLineArgs());
}
