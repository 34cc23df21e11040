/*
 * A COM interface reached through IUnknown, whose one method takes a device context handle and a
 * rectangle and returns an int.
 */
using System;
using System.Runtime.InteropServices; 
using System.Runtime.InteropServices.ComTypes; 
using System.Security;

namespace CallaFen
{
	[ Guid( "5A33ADC5-FD5E-41b0-8288-66DC374601E1" ),
		InterfaceType( ComInterfaceType.InterfaceIsIUnknown ),
	    SuppressUnmanagedCodeSecurity]
	public interface IDrawVideo
	{
		int Draw( IntPtr hDC, int x, int y, int w, int h);
	}
}
