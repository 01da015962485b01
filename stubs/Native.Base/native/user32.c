/* Stand-in for user32.dll SendMessage. Under Mono the Windows Forms controls have no native
 * Win32 window procedures, so a message sent to a handle has no receiver: it is dropped and 0
 * (the result of an unhandled message) is returned. The managed control state (e.g. the
 * ListView's VirtualListSize) is set by the caller itself. */
#include <stdint.h>

intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

intptr_t SendMessageW(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return SendMessage(hWnd, msg, wParam, lParam);
}

intptr_t SendMessageA(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return SendMessage(hWnd, msg, wParam, lParam);
}
