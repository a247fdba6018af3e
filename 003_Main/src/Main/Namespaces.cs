// Namespaces that the home scene's files import (using) but take no type from: each holds one
// internal marker so the namespace exists. Main.Profile and Main.Community.Common are not here:
// inside Main.* they would hide structure.Profile and Main.Common (see MainControl.cs, GuildView.cs).
namespace Main.Account.SimpleInfo { internal static class NamespaceMarker { } }
namespace Main.Actions { internal static class NamespaceMarker { } }
namespace Main.Battle.Sequence { internal static class NamespaceMarker { } }
namespace Main.CacheData.CommonData { internal static class NamespaceMarker { } }
namespace Main.CacheData.MasterData { internal static class NamespaceMarker { } }
namespace Main.Common.OptionMenu { internal static class NamespaceMarker { } }
namespace Main.Common.ShopMenu { internal static class NamespaceMarker { } }
namespace Main.Community.Follow { internal static class NamespaceMarker { } }
namespace Main.Community.Message { internal static class NamespaceMarker { } }
namespace Main.Community.UserGuild.Search { internal static class NamespaceMarker { } }
namespace Main.Community.UserOther { internal static class NamespaceMarker { } }
namespace Main.Community.UserOwn { internal static class NamespaceMarker { } }
namespace Main.Consent { internal static class NamespaceMarker { } }
namespace Main.Controller { internal static class NamespaceMarker { } }
namespace Main.Event { internal static class NamespaceMarker { } }
namespace Main.GameScene { internal static class NamespaceMarker { } }
namespace Main.GameScene.Jingle { internal static class NamespaceMarker { } }
namespace Main.Greeting { internal static class NamespaceMarker { } }
namespace Main.Invitation { internal static class NamespaceMarker { } }
namespace Main.Lobby.Card { internal static class NamespaceMarker { } }
namespace Main.Mission { internal static class NamespaceMarker { } }
namespace Main.Report { internal static class NamespaceMarker { } }
namespace Main.Sns.Farm { internal static class NamespaceMarker { } }
namespace Main.StartStory { internal static class NamespaceMarker { } }
namespace Main.View.MemberBelongings { internal static class NamespaceMarker { } }
namespace Main.Zalvaza.ScrollRectEx { internal static class NamespaceMarker { } }
namespace Network.Event { internal static class NamespaceMarker { } }
// Imported by home-scene files, from outside the game.
namespace AppDefines { internal static class NamespaceMarker { } }
namespace Cross { internal static class NamespaceMarker { } }
namespace Extensions { internal static class NamespaceMarker { } }
namespace GameEvent { internal static class NamespaceMarker { } }
namespace Helper { internal static class NamespaceMarker { } }
namespace LC.Util { internal static class NamespaceMarker { } }
namespace Log { internal static class NamespaceMarker { } }
namespace Logic { internal static class NamespaceMarker { } }
namespace Net { internal static class NamespaceMarker { } }
namespace Tracking { internal static class NamespaceMarker { } }
namespace Tutorial.Scripts { internal static class NamespaceMarker { } }
namespace UI { internal static class NamespaceMarker { } }
namespace Uniclient { internal static class NamespaceMarker { } }
namespace gs.MathUtil { internal static class NamespaceMarker { } }
