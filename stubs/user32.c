/*
 * Stand-in for the six user32.dll functions that src/cubby.cs calls, for Mono on Linux,
 * where no Windows API exists (App.config's dllmap sends user32.dll here).
 * The system menu: GetSystemMenu gives a handle of this library's own, and AppendMenu
 * accepts items into it; Mono draws no system menu, so nothing shows them.
 * The clipboard: one of this library's own, holding the last text set into it while it is
 * open. As on Windows, it owns that memory from then on and frees it when it is replaced.
 * Text is always offered, as the program copies only text.
 */
#include <stdint.h>
#include <stdlib.h>

#define CF_TEXT 1
#define CF_UNICODETEXT 13

static int system_menu_items = 0;
static int clipboard_open = 0;
static uint16_t *clipboard_text = NULL;

void *GetSystemMenu(void *hWnd, int bRevert)
{
	return hWnd ? (void *)&system_menu_items : NULL;
}

int AppendMenu(void *hMenu, int uFlags, int uIDNewItem, const void *lpNewItem)
{
	if (hMenu != (void *)&system_menu_items)
		return 0;
	system_menu_items++;
	return 1;
}

int IsClipboardFormatAvailable(unsigned int format)
{
	return format == CF_TEXT || format == CF_UNICODETEXT;
}

int OpenClipboard(void *hWndNewOwner)
{
	if (clipboard_open)
		return 0;
	clipboard_open = 1;
	return 1;
}

int CloseClipboard(void)
{
	if (!clipboard_open)
		return 0;
	clipboard_open = 0;
	return 1;
}

int SetClipboardData(unsigned int uFormat, uint16_t *data)
{
	if (!clipboard_open || !data)
		return 0;
	free(clipboard_text);
	clipboard_text = data;
	return 1;
}
