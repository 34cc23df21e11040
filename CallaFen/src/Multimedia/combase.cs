using System;
using System.Windows.Forms;
using System.Drawing.Imaging;

using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel.Design;
using System.Security.Cryptography;

using DirectShowLib;
using DirectShowLib.SBE;

namespace Multimedia
{
	/// <summary>
	/// Describes the capabilities of a timer device.
	/// </summary>
	public struct TimerCaps
	{
		/// <summary>Minimum supported period.</summary>
		public int periodMin;

		/// <summary>Maximum supported period.</summary>
		public int periodMax;
	}

    /// <summary>
    /// Flags defining whether period is periodic or single shot.
    /// </summary>
    public enum TimerMode
    {
        /// <summary>Timer event occurs once.</summary>
        OneShot = 0,

        /// <summary>Timer event occurs periodically. </summary>
        Periodic = 1,
    }
}
