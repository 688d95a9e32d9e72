// Stand-ins for namespaces the scripts only import: Unity's UI, EventSystems, PlayerLoop and SceneManagement, and
// TextMesh Pro. An empty namespace is seen only inside its own assembly, so src/Games.csproj compiles this file too.
namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.PlayerLoop { }
namespace UnityEngine.SceneManagement { }
namespace TMPro { }
