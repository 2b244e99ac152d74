// Stand-in for UnityEngine.QualitySettings (Unity): keeps the chosen quality level (the game's project defines three).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static readonly string[] levelNames = { "Fastest", "Good", "Fantastic" };
        static int level = levelNames.Length - 1;

        public static int GetQualityLevel() => level;

        /// <summary>
        /// applyExpensiveChanges is ignored; in Unity it gates costly changes such as
        /// anti-aliasing.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index < 0 || index >= levelNames.Length)
            {
                Debug.LogError("[quality] no quality level " + index);
                return;
            }
            level = index;
            Debug.Log("[quality] level " + index + " (" + levelNames[index] + ")");
        }

        public static void ResetStandIn() { level = levelNames.Length - 1; }
    }
}
