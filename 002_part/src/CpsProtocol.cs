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

namespace CpsProtocol.message { internal static class NamespacePlaceholder { } }
namespace CpsProtocol.battle { internal static class NamespacePlaceholder { } }
namespace cpsProtocol { internal static class NamespacePlaceholder { } }
namespace Cps { internal static class NamespacePlaceholder { } }
namespace CommonCpsProtocol { internal static class NamespacePlaceholder { } }
namespace sfvm { internal static class NamespacePlaceholder { } }
namespace dsproto { internal static class NamespacePlaceholder { } }
namespace cpsnet { internal static class NamespacePlaceholder { } }
namespace cpsnet.packet { internal static class NamespacePlaceholder { } }
namespace Common { internal static class NamespacePlaceholder { } }
namespace Common.Struct { internal static class NamespacePlaceholder { } }
namespace common.battleInfo { internal static class NamespacePlaceholder { } }
