// The host's part: the game screen's debug tools, shown in debug mode (ten quick taps on the menu logo):
// the turn/throws/round line, the MLog viewer with its category dropdown, the log request, and the name checks.
using UnityEngine;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        static void DebugTools(Transform root)
        {
            GameObject tools = Make.Go("DebugTools", root);
            Make.Text("DebugInfo", tools.transform).gameObject.AddComponent<YatzyGameDebugInfo>();
            // YatzyUnitTest runs its name checks and sends a RemoteLogger body when it starts.
            Make.Go("UnitTest", tools.transform).AddComponent<YatzyUnitTest>();

            GameObject viewerObject = Make.Go("LogViewer", tools.transform);
            var viewer = viewerObject.AddComponent<MLogViewer>();
            viewer.dropdown = Make.Dropdown("LogCategories", viewerObject.transform);
            viewer.dropdown.onValueChanged.AddListener(v => viewer.OnCategoriesChanged());
            viewer.gridLayoutGroup = Make.Add<GridLayoutGroup>("LogGrid", viewerObject.transform);
            GameObject textPrefab = Make.Prefab("LogText");
            textPrefab.AddComponent<Text>();
            viewer.textPrefab = textPrefab;
            Make.Button("LogRefresh", viewerObject.transform, "Refresh", viewer.Refresh);
            Make.Button("LogAddTest", viewerObject.transform, "Add test", viewer.AddTest);
            Make.Button("LogClose", viewerObject.transform, "Close", viewer.ToggleShow);
            viewerObject.SetActive(false);

            Make.Button("Log", tools.transform, "Log", () => { viewer.ToggleShow(); if (viewer.isActiveAndEnabled) viewer.Refresh(); });
            // Asks every player of a network game to report its log (saved per player under MLog's export path).
            Make.Button("RequestLogs", tools.transform, "Request logs", () => { var p = Object.FindObjectOfType<PhotonYatzyPlayer>(); if (p != null) p.RequestLog(); });
            tools.SetActive(DebugEnabled.instance != null);
        }
    }
}
