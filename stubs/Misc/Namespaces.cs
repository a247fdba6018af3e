// Stand-ins for namespaces of add-ons the game's files import but take nothing from (using-only
// imports): each holds one internal marker so the namespace exists.
namespace UnityEngine.UI.Windows { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Windows.Plugins.Flow { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Windows.Types { internal static class NamespaceMarker { } }
namespace Cute { internal static class NamespaceMarker { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceMarker { } }
namespace MiniJSONx { internal static class NamespaceMarker { } }
namespace ExtensionSpan { internal static class NamespaceMarker { } }
namespace PulseMeter { internal static class NamespaceMarker { } }
namespace fbsEnum { internal static class NamespaceMarker { } }
namespace gs.server { internal static class NamespaceMarker { } }
namespace Wizard { internal static class NamespaceMarker { } }
namespace LinqSamples59 { internal static class NamespaceMarker { } }
namespace XI { internal static class NamespaceMarker { } }
namespace FlashyColor { internal static class NamespaceMarker { } }
namespace HomeLib.UI { internal static class NamespaceMarker { } }
namespace AllafenFramework.Extensions { internal static class NamespaceMarker { } }
namespace MainTaskExt { internal static class NamespaceMarker { } }
namespace SerializableType { internal static class NamespaceMarker { } }
namespace Module.UI { internal static class NamespaceMarker { } }
namespace cs { internal static class NamespaceMarker { } }
namespace Map { internal static class NamespaceMarker { } }
