/*
 * Stand-in for the Windows API entry points (user32, kernel32, wininet) that NorlaNor declares with DllImport,
 * for running the client under Mono on Linux. Hooks and hot keys register and never fire, no key is down,
 * windows are shown and brought to front without effect, no browser cookie is found. The application mutex is
 * real: it is a lock (flock) on a file named after the mutex, so that a second start finds the first instance.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <sys/file.h>
#include <time.h>
#include <unistd.h>

#define WAIT_OBJECT_0 0x0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu

/* user32 */

int SetProcessDPIAware(void) { return 1; }

int SetForegroundWindow(void *window) { return 1; }

int ShowWindow(void *window, int command) { return 1; }

short GetAsyncKeyState(int virtualKey) { return 0; }

void *SetWindowsHookEx(int hookId, void *callback, void *instance, uint32_t threadId)
{
    static int hook;
    return &hook;
}

intptr_t CallNextHookEx(void *hook, int code, intptr_t wParam, void *lParam) { return 0; }

int RegisterHotKey(void *window, int id, uint32_t modifiers, uint32_t virtualKey) { return 1; }

/* kernel32 */

void *LoadLibrary(const char *fileName)
{
    static int module;
    return &module;
}

/* The handle of a mutex is its lock file's descriptor plus one; the name comes as UTF-16. */
intptr_t CreateMutex(void *attributes, int initialOwner, const uint16_t *name)
{
    char path[256];
    int length = snprintf(path, sizeof path, "/tmp/winapi-mutex-");
    for (; name && *name && length < (int)sizeof path - 6; name++)
    {
        uint16_t c = *name;
        path[length++] = (c < 128 && ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '-')) ? (char)c : '_';
    }
    snprintf(path + length, sizeof path - length, ".lock");

    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0)
    {
        return 0;
    }
    if (initialOwner)
    {
        flock(fd, LOCK_EX);
    }
    return fd + 1;
}

uint32_t WaitForSingleObject(intptr_t handle, uint32_t milliseconds)
{
    struct timespec pause = { 0, 10 * 1000 * 1000 };
    for (uint32_t waited = 0;; waited += 10)
    {
        if (flock((int)handle - 1, LOCK_EX | LOCK_NB) == 0)
        {
            return WAIT_OBJECT_0;
        }
        if (waited >= milliseconds)
        {
            return WAIT_TIMEOUT;
        }
        nanosleep(&pause, NULL);
    }
}

int ReleaseMutex(intptr_t handle) { return flock((int)handle - 1, LOCK_UN) == 0; }

int CloseHandle(intptr_t handle) { return close((int)handle - 1) == 0; }

/* wininet */

int InternetGetCookieEx(const char *url, const char *cookieName, char *cookieData, int *size, int flags, void *reserved)
{
    *size = 0;
    return 0;
}
