// Stand-in for MonoMac.CoreGraphics: an image is its pixel size and bytes; there is no display to draw on.
using System;

namespace MonoMac.CoreGraphics
{
	public class CGImage : IDisposable
	{
		public CGImage (int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }

		public int Height { get; private set; }

		public void Dispose ()
		{
		}
	}
}
