/* Stand-in for a serial device's modem lines, for a socat pty pair: an LD_PRELOAD library.
   Mono's SerialPort reads and sets DTR, RTS, CTS and DCD with ioctls that a Linux pty refuses (ENOTTY).
   This ioctl() calls the real one; only when that refuses a modem-line ioctl does it answer 0,
   and TIOCMGET then reports no lines set. A real serial port needs no shim.
   Build: gcc -shared -fPIC -o stubs/ptymodem.so stubs/ptymodem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if ((result == -1) && (errno == ENOTTY)
        && ((request == TIOCMGET) || (request == TIOCMSET) || (request == TIOCMBIS) || (request == TIOCMBIC)))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
