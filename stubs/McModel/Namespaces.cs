// The engine library's namespaces that the program imports but takes no type from by name: one placeholder
// type each, so that the imports resolve.
namespace McModel.NodeModel { static class NamespacePlaceholder { } }
namespace McModel.NodeModel.Core { static class NamespacePlaceholder { } }
namespace McModel.NodeModel.Core.Sort { static class NamespacePlaceholder { } }
namespace McModel.NodeModel.Core.Filter { static class NamespacePlaceholder { } }
namespace McModel.NodeModel.OperationProgress { static class NamespacePlaceholder { } }
namespace McModel.Node { static class NamespacePlaceholder { } }
namespace McModel.OperationProgress { static class NamespacePlaceholder { } }
namespace McModel.Operations { static class NamespacePlaceholder { } }
namespace McModel.Scan { static class NamespacePlaceholder { } }
namespace McModel.Scan.Source { static class NamespacePlaceholder { } }
namespace McModel.ViewModels { static class NamespacePlaceholder { } }
namespace McModel.Newsletter { static class NamespacePlaceholder { } }
namespace McEngine { static class NamespacePlaceholder { } }
namespace McEngine.LiteEngine { static class NamespacePlaceholder { } }
namespace MacShinyEngine { static class NamespacePlaceholder { } }
