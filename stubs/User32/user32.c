/* Stands in for the Windows user32 functions that the program calls through P/Invoke (PeekMessage,
   GetFocus, SendMessageA). Mono keeps its own window messages and focus, which these cannot reach:
   no message is pending here, no window of this library has the focus, and a message sent finds no
   window, as Windows answers for a window handle of 0 (which Mono gives for a process's main window). */

int PeekMessage(void *msg, void *hwnd, int msgMin, int msgMax, int remove) { return 0; }
void *GetFocus(void) { return 0; }
long SendMessageA(void *hwnd, int msg, void *wParam, void *lParam) { return 0; }
