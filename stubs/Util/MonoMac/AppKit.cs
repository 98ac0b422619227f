// Replacement of the utility library's Util.MonoMac.AppKit: the window base class and the screenshot grabber,
// a plain stand-in that makes a blank image of the window's size.
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;
using MonoMac.Foundation;
using Util.IO;

namespace Util.MonoMac.AppKit
{
	/// <summary>A window that tells its subclass when it is awake from its nib.</summary>
	public class CNWindow : NSWindow
	{
		public CNWindow (IntPtr handle) : base (handle) { }

		public CNWindow (NSCoder coder) : base (coder) { }

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			DidAwakeFromNib ();
		}

		public virtual void DidAwakeFromNib () { }
	}

	public static class Screensh
	{
		/// <summary>A blank image of the window's size; there is no screen to capture.</summary>
		public static CGImage TakeWindowScreen (NSWindow window, out RectangleF windowFrame, out string error, bool alsoDesktop)
		{
			error = null;
			windowFrame = window == null ? new RectangleF (0, 0, 1024, 768) : window.Frame;
			return new CGImage ((int)windowFrame.Width, (int)windowFrame.Height);
		}
	}

	public static class CGImageExtensions
	{
		/// <summary>Writes the image as PNG.</summary>
		public static void SaveToFile (this CGImage image, string path, CancellationToken token)
		{
			token.ThrowIfCancellationRequested ();
			var folder = Path.GetDirectoryName (path);
			if (!string.IsNullOrEmpty (folder))
				Directory.CreateDirectory (folder);
			File.WriteAllBytes (path, Png.Blank (image.Width, image.Height));
		}
	}
}
