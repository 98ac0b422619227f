// Namespaces the sources import that hold nothing they name.
namespace MacCleaner2.Conversations { static class NamespacePlaceholder { } }
namespace MacCleaner2.Model { static class NamespacePlaceholder { } }
namespace MacCleaner2.Messages { static class NamespacePlaceholder { } }
namespace MacCleaner2.CleanByPathModels { static class NamespacePlaceholder { } }
namespace MacCleaner2.Jsvm.Confirmations { static class NamespacePlaceholder { } }
namespace MacCleaner2.Jsvm.Support { static class NamespacePlaceholder { } }
namespace MacCleaner2.Jsvm.Views { static class NamespacePlaceholder { } }
