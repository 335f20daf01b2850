/*
 * Brings the window behind a stored handle to the foreground, restoring it first if it is
 * minimized so that it does not stay iconic.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class WindowActivator
{
	public WindowActivator(IntPtr hWnd)
	{
		this.hWnd = hWnd;
	}

	public void ActivateWindow()
	{
		if(WinAPI.Funcs.IsIconic(hWnd))
			WinAPI.Funcs.ShowWindow(hWnd, SW_RESTORE);
		WinAPI.Funcs.SetForegroundWindow(hWnd);
	}

	private const int SW_RESTORE = 9;

	private readonly IntPtr hWnd;
}
