// The host's part: the SocialLogin scene (SocialLoginMenu: signing in, then Matchmaking; an error label; cancel).
using UnityEngine;

namespace YatzyHost
{
    public static partial class Scenes
    {
        public static void SocialLogin()
        {
            Canvas canvas = Make.Canvas("SocialLoginCanvas");
            Transform root = canvas.transform;
            var menu = canvas.gameObject.AddComponent<SocialLoginMenu>();
            Make.Text("Title", root, "Signing in...");
            menu.errorLabel = Make.Text("Error", root);
            Make.Button("Cancel", root, "Cancel", menu.OnCancelLogin);
        }
    }
}
