/* Stand-in for Windows' user32.dll under Mono on Linux (libuser32.so, found for "user32.dll" through LD_LIBRARY_PATH): GetWindowRect and PrintWindow only, done with X11 and libgdiplus. */
#include <stdint.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

/* libgdiplus, as Mono's System.Drawing calls it; an HDC from GdipGetDC is the graphics itself. */
extern int GdipGetDC(void *graphics, void **hdc);
extern int GdipReleaseDC(void *graphics, void *hdc);
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, void **bitmap);
extern int GdipDrawImageI(void *graphics, void *image, int x, int y);
extern int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A

static Display *display;
static int failed;

static Display *open_display(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

static int on_error(Display *d, XErrorEvent *e)
{
    failed = 1;
    return 0;
}

/* The window's rectangle on the screen; under Mono a control's handle is its X window. */
int GetWindowRect(Window window, RECT *rect)
{
    XWindowAttributes attributes;
    Window child;
    int x, y;
    Display *d = open_display();
    if (!d || !XGetWindowAttributes(d, window, &attributes))
        return 0;
    XTranslateCoordinates(d, window, attributes.root, 0, 0, &x, &y, &child);
    rect->left = x;
    rect->top = y;
    rect->right = x + attributes.width;
    rect->bottom = y + attributes.height;
    return 1;
}

/* Draws the window's pixels, made opaque, into the graphics behind hdc, and leaves hdc taken again. */
int PrintWindow(Window window, void *hdc, unsigned int flags)
{
    XWindowAttributes attributes;
    XImage *image;
    void *bitmap = NULL;
    int (*previous)(Display *, XErrorEvent *);
    Display *d = open_display();
    if (!d || !XGetWindowAttributes(d, window, &attributes))
        return 0;
    failed = 0;
    previous = XSetErrorHandler(on_error);
    image = XGetImage(d, window, 0, 0, attributes.width, attributes.height, AllPlanes, ZPixmap);
    XSync(d, False);
    XSetErrorHandler(previous);
    if (!image || failed)
        return 0;

    uint32_t *pixels = malloc((size_t) attributes.width * attributes.height * 4);
    for (int y = 0; y < attributes.height; y++)
        for (int x = 0; x < attributes.width; x++)
            pixels[y * attributes.width + x] = 0xFF000000u | (uint32_t) XGetPixel(image, x, y);
    XDestroyImage(image);

    GdipReleaseDC(hdc, hdc);
    int status = GdipCreateBitmapFromScan0(attributes.width, attributes.height, attributes.width * 4, PixelFormat32bppARGB, (uint8_t *) pixels, &bitmap);
    if (status == 0)
    {
        status = GdipDrawImageI(hdc, bitmap, 0, 0);
        GdipDisposeImage(bitmap);
    }
    GdipGetDC(hdc, &hdc);
    free(pixels);
    return status == 0;
}
