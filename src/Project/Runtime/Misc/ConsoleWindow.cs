using System.Runtime.InteropServices;
using System.Text;

public sealed class ConsoleWindow
{
    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    private static extern int AllocConsole();

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern int FreeConsole();

    [DllImport("kernel32.dll")]
    private static extern bool AttachConsole(int pid);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool SetConsoleCP(uint wCodePageID);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool SetConsoleOutputCP(uint wCodePageID);

    public const int CP_UTF8 = 65001;

    public static bool Open()
    {
        return AllocConsole() != 0;
    }

    /// <summary>
    /// Sets input and output encoding for the <see cref="ConsoleWindow"/>.
    /// </summary>
    /// <param name="codePage">The code page to apply. Use <see cref="CP_UTF8"/> for UTF8.</param>
    public static bool SetEncoding(int codePage)
    {
        if (SetConsoleCP((uint)codePage))
        {
            return SetConsoleOutputCP((uint)codePage);
        }

        return false;
    }

    /// <summary>
    /// Sets input and output encoding for the <see cref="ConsoleWindow"/>.
    /// </summary>
    public static bool SetEncoding(Encoding encoding)
    {
        return SetEncoding(encoding.CodePage);
    }

    public static void Close()
    {
        FreeConsole();
    }
}
