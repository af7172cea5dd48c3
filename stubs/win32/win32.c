/*
 * Stand-in for the Win32 calls the client P/Invokes from User32.dll / user32.dll / Kernel32.dll
 * (CoreManager: GetForegroundWindow, GetLastInputInfo, GetLastError; Util/FlashWindow.cs:
 * FlashWindowEx), done through X11 for Mono's X11 WinForms driver. Built as one ELF shared object
 * under those three file names next to the exe.
 * Under Mono's X11 driver a Form's Handle is its client window, a child of the form's top-level
 * ("whole") X window; Mono puts WM_PROTOCOLS on whole windows, a window manager's frames have none.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/scrnsaver.h>
#include <pthread.h>
#include <stdint.h>
#include <time.h>

typedef struct { uint32_t cbSize, dwTime; } LASTINPUTINFO;
typedef struct { uint32_t cbSize; void *hwnd; uint32_t dwFlags, uCount, dwTimeout; } FLASHWINFO;

static Display *dpy;
static pthread_mutex_t xlock = PTHREAD_MUTEX_INITIALIZER;

/* Locks and returns the display (opened on first use), NULL (unlocked) when there is none. */
static Display *lockDisplay(void)
{
    pthread_mutex_lock(&xlock);
    if (!dpy) dpy = XOpenDisplay(NULL);
    if (!dpy) pthread_mutex_unlock(&xlock);
    return dpy;
}

/* From w up to the child of the root: the form's whole window (the highest one with WM_PROTOCOLS,
   else the child of the root); *client gets its client window, the Form.Handle. */
static Window wholeWindow(Window w, Window *client)
{
    Window chain[64], root, parent, *kids;
    unsigned int n, k = 0;
    int top = -1;
    while (k < 64)
    {
        Atom *protocols;
        int count;
        if (XGetWMProtocols(dpy, w, &protocols, &count)) { top = k; XFree(protocols); }
        chain[k++] = w;
        if (!XQueryTree(dpy, w, &root, &parent, &kids, &n)) return *client = 0;
        if (kids) XFree(kids);
        if (parent == root || !parent) break;
        w = parent;
    }
    if (top < 0) top = k - 1;
    *client = top > 0 ? chain[top - 1] : 0;
    if (!top && XQueryTree(dpy, chain[0], &root, &parent, &kids, &n) && kids)
    {
        *client = kids[0];
        XFree(kids);
    }
    return chain[top];
}

/* The Form.Handle of the window that has the keyboard focus (under PointerRoot focus: the
   top-level window under the pointer); 0 when none or no display. */
intptr_t GetForegroundWindow(void)
{
    Window focus, client = 0, root;
    int revert, x, y, wx, wy;
    unsigned int mask;
    if (!lockDisplay()) return 0;
    XGetInputFocus(dpy, &focus, &revert);
    if (focus == PointerRoot && !XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &focus, &x, &y, &wx, &wy, &mask)) focus = None;
    if (focus != None && focus != PointerRoot) wholeWindow(focus, &client);
    pthread_mutex_unlock(&xlock);
    return (intptr_t)client;
}

/* dwTime = tick (CLOCK_MONOTONIC ms, Mono's Environment.TickCount) of the last input, from the
   X screensaver extension's idle time. */
int GetLastInputInfo(LASTINPUTINFO *plii)
{
    struct timespec ts;
    XScreenSaverInfo *info;
    int ok = 0;
    if (!lockDisplay()) return 0;
    if ((info = XScreenSaverAllocInfo()) && XScreenSaverQueryInfo(dpy, DefaultRootWindow(dpy), info))
    {
        clock_gettime(CLOCK_MONOTONIC, &ts);
        plii->dwTime = (uint32_t)((uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000 - info->idle);
        ok = 1;
    }
    if (info) XFree(info);
    pthread_mutex_unlock(&xlock);
    return ok;
}

uint32_t GetLastError(void) { return 0; }

/* The X11 "flash": the urgency hint on the form's top-level window. */
int FlashWindowEx(FLASHWINFO *pfwi)
{
    Window client;
    if (!lockDisplay()) return 0;
    Window whole = wholeWindow((Window)pfwi->hwnd, &client);
    XWMHints *hints = XGetWMHints(dpy, whole), empty = { 0 };
    if (!hints) hints = &empty;
    hints->flags |= XUrgencyHint;
    XSetWMHints(dpy, whole, hints);
    XFlush(dpy);
    if (hints != &empty) XFree(hints);
    pthread_mutex_unlock(&xlock);
    return 1;
}
