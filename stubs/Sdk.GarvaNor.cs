// Stands in for the GarvaNor plug-in: the game only names its namespace (an assembly's namespace exists only through a type in it).
namespace GarvaNor { internal static class NamespaceMarker { } }
