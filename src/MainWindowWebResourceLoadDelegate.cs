/*
 * Handles WebKit resource loading for the main window and turns virtual icon paths into image
 * bytes. Every initial request gets one shared identifier object. A virtual path of the form
 * path:format:WIDTHxHEIGHT is matched by the regex, parsed into FSIconInfo, and passed to the icon
 * provider, which renders NSData at that size and format; any failure is logged and yields null. A
 * bundled placeholder icon is converted to PNG once, on first use, through the Lazy field.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using MonoMac.AppKit;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util;
using Util.IO;

namespace MacCleaner2
{
	public class MainWindowWebResourceLoadDelegate : WebResourceLoadDelegate
	{
		/// <summary>
		/// Immutable icon request; the constructor rejects a blank path or format and a negative
		/// width or height.
		/// </summary>
		private struct FSIconInfo
		{
			private readonly string _filePath;
			private readonly string _imageFormat;
			private readonly Size _size;

			public FSIconInfo(string filePath, string imageFormat, Size size)
			{
				Check.ArgumentNotWhiteSpace(filePath, "filePath");
				Check.ArgumentNotWhiteSpace(imageFormat, "imageFormat");
				Check.Argument(size, "size", t => t.Width >= 0 && t.Height >= 0);

				_filePath = filePath;
				_imageFormat = imageFormat;
				_size = size;
			}

			public string FilePath
			{
				get { return _filePath; }
			}

			public string ImageFormat
			{
				get { return _imageFormat; }
			}

			public Size Size
			{
				get { return _size; }
			}
		}

		private const int c_defaultSizeValue = 32;
		private const int c_maxRegexCalculationMilliseconds = 100;
		private static readonly String s_dot = ".";
		private static readonly String s_defaultImageFormat = ".png";
		private static readonly String s_defaultIconName = "_dummy.png";
		private static readonly NSObject s_dummyResourceIdentifier = new NSObject();
		private readonly IconExtractor _iconExtractor;
		private readonly IconProvider _iconProvider;
		private readonly Lazy<NSData> _defaultIconNSData;
		private readonly Regex _iconInfoRegex;

		public MainWindowWebResourceLoadDelegate()
		{
			_iconExtractor = new IconExtractor(s_defaultImageFormat, true);
			_iconProvider = IconProvider.Create(IconProviderType.Default, _iconExtractor);
			_defaultIconNSData = new Lazy<NSData>(InitDefaultIconNSData);
			// Example: "/Apps/A.app:png:64x48" gives path "/Apps/A.app", format "png", width 64
			// and height 48; the greedy first group keeps any earlier colons in the path, and a
			// match running over 100 ms throws a timeout exception.
			_iconInfoRegex = new Regex(@"(.+):([.]?\w{3,4}):(\d{1,4})x(\d{1,4})$", RegexOptions.None,
			                           TimeSpan.FromMilliseconds(c_maxRegexCalculationMilliseconds));
		}

		public override NSObject OnIdentifierForInitialRequest(WebView sender, NSUrlRequest request, WebDataSource dataSource)
		{
			return s_dummyResourceIdentifier;
		}

		private static FSIconInfo GetIconInfo(Match generatedIconMatch, String virtualPath)
		{
			var groups = generatedIconMatch.Groups;
			// The fallback uses the whole virtual path as the file path, with .png at 32x32.
			if (groups.Count < 5)
			{
				Log.Debug("Failed to parse icon info from virtual path: {0}. Use info with default parameters.", virtualPath);
				return new FSIconInfo(virtualPath, s_defaultImageFormat, new Size(c_defaultSizeValue, c_defaultSizeValue));
			}

			// NOTE! The order of capture groups should be actual!
			var filePath = HttpUtility.UrlDecode(groups[1].Value);
			var imageFormat = groups[2].Value;
			// "png" becomes ".png", while ".png" is kept as is.
			imageFormat = imageFormat.StartsWith(s_dot, StringComparison.Ordinal) ? imageFormat : s_dot + imageFormat;
			int width;
			// A value of 32 applies if the text does not parse.
			if (!int.TryParse(groups[3].Value, out width))
			{
				width = c_defaultSizeValue;
			}
			int height;
			if (!int.TryParse(groups[4].Value, out height))
			{
				height = c_defaultSizeValue;
			}

			return new FSIconInfo(filePath, imageFormat, new Size(width, height));
		}

		private NSData GetIconNSData(FSIconInfo info)
		{
			var path = info.FilePath;
			// Any exception from lookup or rendering is logged and turned into a null result.
			try
			{
				var icon = _iconProvider.GetIcon(path);
				return icon.GetNSData(info.Size, info.ImageFormat);
			}
			catch (Exception ex)
			{
				var message = String.Format("Exception occured while getting icon for file: {0}.", path);
				Log.Warn(message, ex);
			}
			return null;
		}

		private static NSData InitDefaultIconNSData()
		{
			var resourcePath = NSBundle.MainBundle.ResourcePath;
			var invariantProductName = MacCleaner2Application.SharedApplication.InternalProductName;

			// Resolves to the bundle's resources folder, then InternalProductName, images and
			// _dummy.png.
			var imagePath = Path.Combine(resourcePath, invariantProductName, "images", s_defaultIconName);
			var rep = NSImageRep.ImageRepFromFile(imagePath);
			var bitmapRep = rep as NSBitmapImageRep;
			if (bitmapRep != null)
			{
				return bitmapRep.RepresentationUsingTypeProperties(NSBitmapImageFileType.Png);
			}
			var message = String.Format("Image has not bitmap representation: {0}.", imagePath);
			Log.Warn(message);
			// Also reached when no image loads, since casting null gives null; callers then get
			// empty data rather than null.
			return new NSData();
		}
	}
}
