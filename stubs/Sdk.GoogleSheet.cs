// Stands in for the GoogleSheet plug-in: the game only names its namespace (an assembly's namespace exists only through a type in it).
namespace GoogleSheet { internal static class NamespaceMarker { } }
