// The host's part: the MoreGames scene (a scrolling list of the maker's other games, each opening its store page; back).
using UnityEngine;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        public static void MoreGames()
        {
            Canvas canvas = Make.Canvas("MoreGamesCanvas");
            Transform root = canvas.transform;
            var controller = canvas.gameObject.AddComponent<MoreGamesController>();
            Make.Text("Title", root, "More games");

            GameObject scroll = Make.Go("ScrollView", root, typeof(ScrollRect));
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(600, 800);
            GameObject content = Make.Go("Content", scroll.transform, typeof(VerticalLayoutGroup));
            // Each entry: a holder with the game's name and its icon; the icon's OtherGamesScript opens the store
            // page, or removes the holder when the game has no Android id.
            MoreGamesEntry(content.transform, "Solitaire", "com.example.solitaire");
            MoreGamesEntry(content.transform, "Sudoku", "com.example.sudoku");
            MoreGamesEntry(content.transform, "Mahjong", "");

            Make.Button("Back", root, "Back", controller.MainMenu);
        }

        static void MoreGamesEntry(Transform parent, string game, string androidId)
        {
            GameObject entry = Make.Go(game, parent);
            Make.Text(game + "Name", entry.transform, game);
            Image icon = Make.Image(game + "Icon", entry.transform);
            var link = icon.gameObject.AddComponent<OtherGamesScript>();
            link.ID = game.ToLowerInvariant();
            link.androidID = androidId;
        }
    }
}
