// The host's part: the SetupGame scene (also loaded as "Matchmaking"), the new-game settings screen, as the editor's scene holds it.
using UnityEngine;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the settings screen and its popups. At the end, every object is handed to the
        /// SetupGame controller, and the buttons are wired to its methods.
        /// </summary>
        public static void SetupGame()
        {
            Canvas canvas = Make.Canvas("Canvas");
            canvas.gameObject.AddComponent<CanvasScaler>();
            Transform panel = Make.Go("Panel", canvas.transform).transform;
            Make.Text("Title", panel, "New game");

            // Rows of toggle buttons; the buttons are the row's direct children, as ToggleButtonImg reads them.
            Sprite[] normal = { Make.Sprite("toggle-left"), Make.Sprite("toggle-middle"), Make.Sprite("toggle-right") };
            // Index 0, 1 and 2 are the left, middle and right pieces, and both arrays keep that
            // order.
            Sprite[] selected = { Make.Sprite("toggle-left-selected"), Make.Sprite("toggle-middle-selected"), Make.Sprite("toggle-right-selected") };
            // index: the selection saved in the scene, the same as the config's first-run default (4 players, same device).
            System.Func<string, Transform, string[], string[], int, ToggleButtonImg> toggle = (name, parent, names, labels, index) =>
            {
                // The row is named after the toggle, so its buttons have paths such as
                // "Canvas/Panel/Rules/RulesEU".
                var row = Make.Go(name, parent);
                for (int i = 0; i < names.Length; i++) Make.Button(names[i], row.transform, labels[i]);
                // Added only after every button is in the row, so they are already its children
                // when it is created.
                var t = row.AddComponent<ToggleButtonImg>();
                // The order of names gives the button indices; for example, Players with index 3
                // selects "Players4".
                t.selectedIndex = index;
                t.textColor = new Color(0.3f, 0.3f, 0.3f);
                t.selectedTextColor = Color.white;
                t.buttonSprite = normal;
                t.selectedButtonSprite = selected;
                return t;
            };

            Make.Text("RulesLabel", panel, "Rules");
            ToggleButtonImg rules = toggle("Rules", panel, new[] { "RulesEU", "RulesUS" }, new[] { "Scandinavian", "American" }, 0);
            // AddDebugGameType sits on the same object as the rules toggle.
            rules.gameObject.AddComponent<AddDebugGameType>();
            Button rulesInfo = Make.Button("RulesInfo", panel, "?");
            Make.Text("DiceLabel", panel, "Dice");
            ToggleButtonImg dice = toggle("Dice", panel, new[] { "Dice5", "Dice6" }, new[] { "5 dice", "6 dice" }, 0);
            Make.Text("GameTypeLabel", panel, "Game type");
            // Index 1 selects "SameDevice".
            ToggleButtonImg gameType = toggle("GameType", panel, new[] { "Online", "SameDevice" }, new[] { "Online", "Same device" }, 1);

            // Online settings: the online player (avatar and name), public/private room, secret word and copy.
            CanvasGroup online = Make.Add<CanvasGroup>("OnlineSettings", panel);
            Transform onlineRow = Make.Go("OnlinePlayer", online.transform).transform;
            // Indices 0–4 hold female avatars 1–5, and indices 5–9 hold male avatars 1–5; the
            // avatar starts on index 0.
            var onlineSprites = new Sprite[10];
            for (int i = 0; i < 5; i++)
            {
                onlineSprites[i] = Make.Sprite("avatar-female-" + (i + 1));
                onlineSprites[i + 5] = Make.Sprite("avatar-male-" + (i + 1));
            }
            Sprite iconPlayer = Make.Sprite("icon-player"), iconRobot = Make.Sprite("icon-robot");
            GameObject onlineAvatar = Make.Go("OnlineAvatar", onlineRow, typeof(Image));
            onlineAvatar.GetComponent<Image>().sprite = onlineSprites[0];
            var onlineImage = onlineAvatar.AddComponent<ImageToggle>();
            onlineImage.sprites = onlineSprites;
            var onlineToggle = onlineAvatar.AddComponent<YatzyPlayerToggle>();
            // onlineMode marks the online player's toggle; the seat toggles below get a playerId
            // instead.
            onlineToggle.onlineMode = true;
            onlineToggle.iconImage = Make.Image("OnlineAvatarIcon", onlineAvatar.transform);
            onlineToggle.iconPlayer = iconPlayer;
            onlineToggle.iconRobot = iconRobot;
            // In the same click, the player name is updated after ChangeImage has run.
            onlineAvatar.AddComponent<Button>().onClick.AddListener(() => { onlineImage.ChangeImage(); onlineToggle.UpdatePlayerName(); });
            InputField onlineName = Make.Input("OnlineName", onlineRow);
            // The edit button is a child of the field and activates it for typing; its label is
            // null, so it has no Text child.
            Make.Button("OnlineNameEdit", onlineName.transform, null, onlineName.ActivateInputField);

            Make.Text("RoomLabel", online.transform, "Room");
            // Index 0 selects "Public", the random opponent.
            ToggleButtonImg roomType = toggle("RoomType", online.transform, new[] { "Public", "Private" }, new[] { "Random opponent", "Private room" }, 0);
            // The secret word and its copy button share their own group, which the controller gets
            // as roomnameCanvasGroup.
            CanvasGroup roomNameGroup = Make.Add<CanvasGroup>("SecretWordGroup", online.transform);
            Make.Text("SecretWordLabel", roomNameGroup.transform, "Secret word");
            InputField secretWord = Make.Input("SecretWord", roomNameGroup.transform);
            Button copy = Make.Button("Copy", roomNameGroup.transform, "Copy");

            // Same-device settings: the number of players and one row per player (avatar toggle and name).
            CanvasGroup offline = Make.Add<CanvasGroup>("OfflineSettings", panel);
            Text playersText = Make.Text("PlayersLabel", offline.transform, "Players");
            // Index 3 selects four players; all four player rows are built either way.
            ToggleButtonImg playersButton = toggle("Players", offline.transform, new[] { "Players1", "Players2", "Players3", "Players4" }, new[] { "1", "2", "3", "4" }, 3);
            var players = new RectTransform[4];
            for (int i = 0; i < 4; i++)
            {
                string p = "Player" + (i + 1);
                GameObject row = Make.Go(p, offline.transform);
                players[i] = (RectTransform)row.transform;
                // Seat 0 has a woman and a man, the others also a robot (config.playerNamesStandard has as many names).
                var sprites = new Sprite[i == 0 ? 2 : 3];
                sprites[0] = Make.Sprite("avatar-female-" + (i + 1));
                sprites[1] = Make.Sprite("avatar-male-" + (i + 1));
                // Robot sprites are numbered from 1 for seats 1–3, so seat 2 ("Player3") gets
                // "avatar-robot-2".
                if (i > 0) sprites[2] = Make.Sprite("avatar-robot-" + i);
                GameObject avatar = Make.Go(p + "Avatar", row.transform, typeof(Image));
                avatar.GetComponent<Image>().sprite = sprites[0];
                var image = avatar.AddComponent<ImageToggle>();
                image.sprites = sprites;
                var playerToggle = avatar.AddComponent<YatzyPlayerToggle>();
                // playerId is the 0-based seat, while the object names count from 1.
                playerToggle.playerId = i;
                playerToggle.iconImage = Make.Image(p + "Icon", avatar.transform);
                playerToggle.iconPlayer = iconPlayer;
                playerToggle.iconRobot = iconRobot;
                avatar.AddComponent<Button>().onClick.AddListener(() => { image.ChangeImage(); playerToggle.UpdatePlayerName(); });
                // The arrow is tagged "AvatarArrow", so it can be looked up by tag instead of by a
                // field.
                Make.Image(p + "Arrow", row.transform).gameObject.tag = "AvatarArrow";
                InputField name = Make.Input(p + "Name", row.transform);
                Make.Button(p + "Edit", name.transform, null, name.ActivateInputField);
            }

            Text error = Make.Text("ErrorMessage", panel);
            Button start = Make.Button("Start", panel, "Start");
            Button authenticating = Make.Button("Authenticating", panel, "Authenticating...");
            Image spinner = Make.Image("Spinner", authenticating.transform);
            // The spinner's curve eases from 1 to 1.2 over one unit of time.
            var timer = spinner.gameObject.AddComponent<CountDownTimer>();
            timer.image = spinner;
            timer.animationCurve = AnimationCurve.EaseInOut(0, 1, 1, 1.2f);
            // Starts hidden while the Start button is shown.
            authenticating.gameObject.SetActive(false);
            Button back = Make.Button("Back", panel, "Back");

            // Popups, hidden until needed: a message (secret word error), the copy-to-clipboard popup and the rules.
            GameObject message = Make.Go("MessagePopup", canvas.transform);
            Text messageText = Make.Text("MessageText", message.transform);
            Button messageOk = Make.Button("MessageOk", message.transform, "OK");
            // The popups are built active and switched off only after their children exist.
            message.SetActive(false);
            GameObject copyPopup = Make.Go("CopyPopup", canvas.transform);
            Text copyMessage = Make.Text("CopyMessage", copyPopup.transform);
            Button copyButton = Make.Button("CopyToClipboard", copyPopup.transform, "Copy to clipboard");
            Button copyClose = Make.Button("CopyClose", copyPopup.transform, "Close");
            copyPopup.SetActive(false);
            GameObject rulesPopup = Make.Go("RulesPopup", canvas.transform);
            Make.Text("RulesTitle", rulesPopup.transform, "Rules");
            Make.Text("RulesText", rulesPopup.transform, "Roll up to three times per turn and score each combination once.");
            Button rulesOk = Make.Button("RulesOk", rulesPopup.transform, "OK");
            rulesPopup.SetActive(false);

            // The controller comes last, so the toggles have awoken (and fired their first onChange) before it listens.
            var setup = Make.Plain("SetupGame", null).AddComponent<global::SetupGame>();
            setup.messageObject = message;
            setup.messageText = messageText;
            setup.copyMessageObject = copyPopup;
            setup.copyMessageLabel = copyMessage;
            // includeInactive is true because the popup is already inactive; without it, the label
            // would not be found.
            setup.copyButtonLabel = copyButton.GetComponentInChildren<Text>(true);
            setup.copyButton = copyButton;
            setup.rules = rules;
            setup.diceButton = dice;
            setup.gameTypeButton = gameType;
            setup.playersText = playersText;
            setup.playersButton = playersButton;
            setup.roomTypeButton = roomType;
            setup.privateRoomName = secretWord;
            setup.startButton = start;
            setup.authenticatingButton = authenticating;
            setup.errorMessage = error;
            // offsetParent is the panel that holds all the settings.
            setup.offsetParent = (RectTransform)panel;
            setup.players = players;
            setup.playerNamesOnline = onlineName;
            setup.playerNamesOnlineImage = onlineImage;
            setup.onlineSettings = online;
            setup.offlineSettings = offline;
            setup.roomnameCanvasGroup = roomNameGroup;
            setup.rulesPopup = rulesPopup;

            rulesInfo.onClick.AddListener(setup.ShowRules);
            copy.onClick.AddListener(setup.CopyOnlineRoom);
            copyButton.onClick.AddListener(setup.DoCopy);
            // The OK buttons of the message and rules popups and the copy popup's Close button all
            // call HideRules.
            foreach (Button b in new[] { messageOk, copyClose, rulesOk }) b.onClick.AddListener(setup.HideRules);
            start.onClick.AddListener(setup.StartGame);
            // Matchmaking is loaded, not pushed, after sign-in: its Back loads the main menu.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Matchmaking")
                back.onClick.AddListener(() => Object.FindObjectOfType<YatzySceneLoader>().LoadScene("MainMenu"));
            else
                back.onClick.AddListener(setup.Back);
        }
    }
}
