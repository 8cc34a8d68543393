// Stands in for the GameAnalytics SDK: the game only names its namespace (an assembly's namespace exists only through a type in it).
namespace GameAnalyticsSDK { internal static class NamespaceMarker { } }
