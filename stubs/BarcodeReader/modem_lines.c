/*
 * Part of the barcode reader stand-in (barcode_reader.py): the modem lines of a serial port on a
 * pseudo-terminal, which has none. Mono's SerialPort reads and sets DTR/RTS when it opens a port;
 * on a pseudo-terminal those ioctl calls fail with ENOTTY and the port does not open. Preloaded
 * into the program, this answers them from one remembered set of lines; every other call, and
 * every call on a real serial port, goes to the C library unchanged.
 *
 * Build: gcc -shared -fPIC -o stubs/BarcodeReader/modem_lines.so stubs/BarcodeReader/modem_lines.c -ldl
 * Use:   LD_PRELOAD=$PWD/stubs/BarcodeReader/modem_lines.so mono Halos.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list arguments;
    void *argument;
    int result;

    va_start(arguments, request);
    argument = va_arg(arguments, void *);
    va_end(arguments);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY) {
        switch (request) {
        case TIOCMGET: *(int *)argument = lines; return 0;
        case TIOCMSET: lines = *(int *)argument; return 0;
        case TIOCMBIS: lines |= *(int *)argument; return 0;
        case TIOCMBIC: lines &= ~*(int *)argument; return 0;
        }
    }
    return result;
}
