// The utility library's namespaces that the program imports but takes no type from by name, and the global
// Obfuscator settings: one placeholder type each, so that the imports resolve.
#pragma warning disable 1591

public static class Obfuscator
{
	public static class ObfuscatorSettings
	{
		public const string Symbols = "renaming";
	}
}

namespace ApplicationFramework { static class NamespacePlaceholder { } }
namespace ApplicationFramework.Controls { static class NamespacePlaceholder { } }
namespace ApplicationFramework.Extensions.MonoMac.TableView { static class NamespacePlaceholder { } }
namespace Util.JavaScript { static class NamespacePlaceholder { } }
namespace Util.Scripting { static class NamespacePlaceholder { } }
namespace Util.MonoMac { static class NamespacePlaceholder { } }
namespace Util.MonoMac.Quartz { static class NamespacePlaceholder { } }
namespace Util.Os.MacOS { static class NamespacePlaceholder { } }
namespace Util.Logs { static class NamespacePlaceholder { } }
namespace Util.Forms { static class NamespacePlaceholder { } }
namespace Util.Patterns { static class NamespacePlaceholder { } }
namespace Util.Core { static class NamespacePlaceholder { } }
namespace Util.Collections { static class NamespacePlaceholder { } }
namespace Util.Data { static class NamespacePlaceholder { } }
namespace Util.Messaging { static class NamespacePlaceholder { } }
namespace Util.Extensions { static class NamespacePlaceholder { } }

namespace Util.WebX
{
	public enum WebBrowserType
	{
		Default
	}
}
