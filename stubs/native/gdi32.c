/* Stands in for gdi32.dll under Mono on X11 (torvenex.exe.config maps it here): CreateRoundRectRgn,
 * the only call the client makes. The region is an Xlib Region, which user32's SetWindowRgn (stubs/native/
 * user32.c) applies to a window with the X Shape extension. */
#include <math.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

/* The rectangle (x1,y1)-(x2,y2), right and bottom edges excluded, with corners rounded by an ellipse
 * cx wide and cy high; built row by row. */
void *CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy)
{
    Region rgn = XCreateRegion();
    int w = x2 - x1, h = y2 - y1;
    if (w <= 0 || h <= 0) return rgn;
    if (cx > w) cx = w;
    if (cy > h) cy = h;
    double rx = cx / 2.0, ry = cy / 2.0;
    for (int y = 0; y < h; y++) {
        double dy = y < ry ? ry - (y + 0.5) : (y >= h - ry ? (y + 0.5) - (h - ry) : 0);
        int inset = dy > 0 ? (int)lround(rx - rx * sqrt(1.0 - (dy / ry) * (dy / ry))) : 0;
        XRectangle r = { (short)(x1 + inset), (short)(y1 + y), (unsigned short)(w - 2 * inset), 1 };
        if (w > 2 * inset) XUnionRectWithRegion(&r, rgn, rgn);
    }
    return rgn;
}
