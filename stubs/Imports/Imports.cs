// Namespaces that the scripts import and use nothing from: Cross.Assertion, GameDataEditor, DG.Tweening
// (DOTween), Holoville.HOTween, LeTai.Asset.TranslucentImage, CorePush and ExitGames. A namespace reaches
// another assembly only through a type in it, so each holds one empty marker type, and nothing else.
namespace Cross.Assertion { public static class ImportOnly { } }
namespace GameDataEditor { public static class ImportOnly { } }
namespace DG.Tweening { public static class ImportOnly { } }
namespace Holoville.HOTween { public static class ImportOnly { } }
namespace Holoville.HOTween.Core { public static class ImportOnly { } }
namespace LeTai.Asset.TranslucentImage { public static class ImportOnly { } }
namespace CorePush { public static class ImportOnly { } }
namespace ExitGames { public static class ImportOnly { } }
