/* Stands in for user32.dll under Mono on X11 (torvenex.exe.config maps it here). Only the calls the
 * client makes: ReleaseCapture + SendMessage(WM_SYSCOMMAND, SC_MOVE|HTCAPTION) to drag a window by its
 * own header, SendMessage(EM_SETRECT), and SetWindowRgn for the rounded chat bubbles. A window handle of
 * Mono's Windows Forms is the X window id of the control's client area. */
#include <stdint.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/shape.h>

#define WM_SYSCOMMAND 0x0112
#define SC_MOVE 0xF010

static Display *dpy;

static Display *display(void)
{
    if (!dpy) dpy = XOpenDisplay(NULL);
    return dpy;
}

/* The capture is held by Mono's own connection and ends with the button release; this connection
 * holds none. Non-zero = released, as on Windows. */
int ReleaseCapture(void)
{
    Display *d = display();
    if (!d) return 0;
    XUngrabPointer(d, CurrentTime);
    XFlush(d);
    return 1;
}

/* The top-level window (the window manager's frame if there is one) that holds w. */
static Window toplevel(Display *d, Window w)
{
    Window root, parent, *children;
    unsigned int n;
    while (XQueryTree(d, w, &root, &parent, &children, &n)) {
        if (children) XFree(children);
        if (parent == root || parent == None) break;
        w = parent;
    }
    return w;
}

/* WM_SYSCOMMAND/SC_MOVE: moves the window with the pointer until the left button is released, as the
 * Windows move loop does (the call returns when the move ends). Other messages (EM_SETRECT: Mono draws
 * its text boxes itself, they have no formatting rectangle) are not processed. Returns 0 either way. */
intptr_t SendMessage(void *hwnd, unsigned int msg, int wParam, void *lParam)
{
    (void)lParam;
    Display *d = display();
    if (!d || msg != WM_SYSCOMMAND || (wParam & 0xFFF0) != SC_MOVE) return 0;
    Window top = toplevel(d, (Window)(uintptr_t)hwnd), root, child;
    int px, py, x, y, wx, wy;
    unsigned int mask;
    XWindowAttributes a;
    if (!XGetWindowAttributes(d, top, &a)) return 0;
    XQueryPointer(d, DefaultRootWindow(d), &root, &child, &px, &py, &wx, &wy, &mask);
    while (mask & Button1Mask) {
        usleep(10000);
        if (!XQueryPointer(d, DefaultRootWindow(d), &root, &child, &x, &y, &wx, &wy, &mask)) break;
        XMoveWindow(d, top, a.x + x - px, a.y + y - py);
        XFlush(d);
    }
    return 0;
}

static void shape(Display *d, Window w, Region rgn)
{
    if (rgn) XShapeCombineRegion(d, w, ShapeBounding, 0, 0, rgn, ShapeSet);
    else XShapeCombineMask(d, w, ShapeBounding, 0, 0, None, ShapeSet);
}

/* Clips the window (and Mono's outer window of the same control, when it has the same bounds) to the
 * region from CreateRoundRectRgn; the region then belongs to the system and is freed here. */
int SetWindowRgn(void *hwnd, void *hRgn, int bRedraw)
{
    (void)bRedraw;
    Display *d = display();
    Region rgn = (Region)hRgn;
    if (!d) {
        if (rgn) XDestroyRegion(rgn);
        return 0;
    }
    Window w = (Window)(uintptr_t)hwnd, root, parent, *children;
    unsigned int n;
    XWindowAttributes a, pa;
    shape(d, w, rgn);
    if (XGetWindowAttributes(d, w, &a) && a.x == 0 && a.y == 0
        && XQueryTree(d, w, &root, &parent, &children, &n)) {
        if (children) XFree(children);
        if (parent != root && XGetWindowAttributes(d, parent, &pa) && pa.width == a.width && pa.height == a.height)
            shape(d, parent, rgn);
    }
    XFlush(d);
    if (rgn) XDestroyRegion(rgn);
    return 1;
}
