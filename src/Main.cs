/*
 * Initializes AppKit, then passes the arguments to the Cocoa main loop.
 */
using MonoMac.AppKit;

namespace MacCleaner2
{
	class MainClass
	{
		static void Main (string[] args)
		{
			NSApplication.Init ();
			NSApplication.Main (args);
		}
	}
}
