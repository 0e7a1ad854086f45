/* Stand-in shim, not part of the program: an LD_PRELOAD library that lets Mono's SerialPort open a
 * pseudo-terminal (stubs/serial_device.py). A pty refuses the modem-line ioctls that SerialPort
 * makes for DTR and RTS; this lets those succeed, and passes every other call on.
 * Build: gcc -shared -fPIC -o stubs/ttyshim.so stubs/ttyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, argument);
    if (result < 0 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
        return 0;
    return result;
}
