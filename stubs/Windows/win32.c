/* Stand-in for Windows' kernel32.dll and user32.dll, for the calls that src/ makes (ConsoleWindow, MainWindowFinder).
 * stubs/Unity/Unity.csproj builds this file with the machine's cc under both names beside the assemblies.
 * kernel32 holds the console state: allocated or not, and the output code page (the one read back).
 * user32 holds a window table (handle, owner, visible, process id) that the host's part fills with
 * StandInCreateWindow, the one entry that Windows does not have. */
#include <stdint.h>

static int s_console;
static unsigned s_outputCodePage;

int AllocConsole(void)
{
    if (s_console)
    {
        return 0;
    }
    s_console = 1;
    s_outputCodePage = 437;
    return 1;
}

int FreeConsole(void)
{
    if (!s_console)
    {
        return 0;
    }
    s_console = 0;
    return 1;
}

int SetConsoleCP(unsigned codePage)
{
    return s_console && codePage != 0;
}

int SetConsoleOutputCP(unsigned codePage)
{
    if (!s_console || codePage == 0)
    {
        return 0;
    }
    s_outputCodePage = codePage;
    return 1;
}

unsigned GetConsoleOutputCP(void)
{
    return s_console ? s_outputCodePage : 0;
}

#define GW_OWNER 4
#define MAX_WINDOWS 256

typedef int (*EnumWindowsProc)(intptr_t window, intptr_t extraData);

static struct
{
    intptr_t owner;
    int visible;
    unsigned processId;
} s_windows[MAX_WINDOWS];
static int s_windowCount;

/* Window handles are 1-based indices into the table. */
static int Find(intptr_t window)
{
    return window > 0 && window <= s_windowCount ? (int)window - 1 : -1;
}

intptr_t StandInCreateWindow(intptr_t owner, int visible, unsigned processId)
{
    if (s_windowCount == MAX_WINDOWS)
    {
        return 0;
    }
    s_windows[s_windowCount].owner = owner;
    s_windows[s_windowCount].visible = visible;
    s_windows[s_windowCount].processId = processId;
    return ++s_windowCount;
}

int EnumWindows(EnumWindowsProc callback, intptr_t extraData)
{
    for (int i = 0; i < s_windowCount; i++)
    {
        if (!callback(i + 1, extraData))
        {
            return 0;
        }
    }
    return 1;
}

intptr_t GetWindow(intptr_t window, unsigned command)
{
    int i = Find(window);
    return i >= 0 && command == GW_OWNER ? s_windows[i].owner : 0;
}

int IsWindowVisible(intptr_t window)
{
    int i = Find(window);
    return i >= 0 && s_windows[i].visible;
}

unsigned GetWindowThreadProcessId(intptr_t window, unsigned *processId)
{
    int i = Find(window);
    *processId = i >= 0 ? s_windows[i].processId : 0;
    return i >= 0 ? (unsigned)window : 0;
}
