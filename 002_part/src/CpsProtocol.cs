// Namespaces that game files import (using lines) but take no type from, and the CpsProtocol name
// of the serializer. One placeholder type each lets the using lines compile.

namespace CpsProtocol
{
	/// <summary>The serializer under its CpsProtocol name; the work is done by the global CpsSerializer.</summary>
	public class CpsSerializer
	{
		private static readonly global::CpsSerializer s_model = new global::CpsSerializer();

		public object DeepClone(object value)
		{
			return s_model.DeepClone(value);
		}
	}
}

namespace CpsProtocol.message { internal static class NamespaceMarker { } }
namespace CpsProtocol.battle { internal static class NamespaceMarker { } }
namespace cpsProtocol { internal static class NamespaceMarker { } }
namespace Cps { internal static class NamespaceMarker { } }
namespace CommonCpsProtocol { internal static class NamespaceMarker { } }
namespace sfvm { internal static class NamespaceMarker { } }
namespace dsproto { internal static class NamespaceMarker { } }
namespace cpsnet { internal static class NamespaceMarker { } }
namespace cpsnet.packet { internal static class NamespaceMarker { } }
namespace Common { internal static class NamespaceMarker { } }
namespace Common.Struct { internal static class NamespaceMarker { } }
namespace common.battleInfo { internal static class NamespaceMarker { } }
