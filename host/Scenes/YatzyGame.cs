// The host's part: the YatzyGame scene (camera over the table, dice prefab, score table, player list, throw button, chat, lobby, game over and review panels).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// Objects are built in dependency order: the game first, then the objects that take it,
        /// and the GUI controller's fields last, once everything they refer to exists.
        /// </summary>
        public static void YatzyGame()
        {
            // The camera looks straight down at the table (the plane y = 0); screen up is +z.
            GameObject cam = Make.Plain("Main Camera", null, typeof(Camera));
            cam.tag = "MainCamera";
            // Four units above the centre of the table.
            cam.transform.position = new Vector3(0, 4, 0);
            // Turning 90 degrees about x moves the camera's forward axis from +z to -y, so it
            // looks down, while its right axis stays +x.
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            cam.GetComponent<Camera>().farClipPlane = 20;
            cam.AddComponent<YatzySceneDisableOnPushScene>();

            GameObject table = Make.Plain("Table", null, typeof(MeshFilter), typeof(MeshRenderer));
            // Six units on a side, so the table spans -3 to 3 on both axes.
            table.GetComponent<MeshFilter>().sharedMesh = GameQuadMesh(6);
            table.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "TableCloth" };
            // The quad's triangles face -z; this same 90-degree turn brings that side up to +y,
            // toward the camera.
            table.transform.rotation = Quaternion.Euler(90, 0, 0);
            table.AddComponent<YatzySceneDisableOnPushScene>();

            // The game logic: rules, AI and the (silent) event logger.
            GameObject gameObject = Make.Plain("YatzyGame", null);
            // This component is the game reference handed to the light, the lobby, the score
            // table, the player list, the chat and the controller.
            var game = gameObject.AddComponent<global::YatzyGame>();
            gameObject.AddComponent<YatzyAI>();
            gameObject.AddComponent<YatzyGameEventLogger>();

            // The light over the table dims when the game is over.
            GameObject light = Make.Plain("Light", null, typeof(Light), typeof(Animator));
            light.transform.rotation = Quaternion.Euler(50, -30, 0);
            // DimLightOnGameOver watches this game, with the Animator on the same object.
            light.AddComponent<DimLightOnGameOver>().game = game;

            // Sound effects, one AudioSource each.
            GameObject audioObject = Make.Plain("AudioManager", null);
            var audio = audioObject.AddComponent<AudioManager>();
            // Each sound gets its own AudioSource on the one AudioManager object, with a
            // one-second clip named after the sound.
            System.Func<string, AudioSource> sound = clip => Make.Audio(audioObject, clip);
            audio.fail = sound("fail");
            audio.hold = sound("hold");
            audio.release = sound("release");
            audio.roll1 = sound("roll1");
            audio.roll2 = sound("roll2");
            audio.roll3and4 = sound("roll3and4");
            audio.roll5and6 = sound("roll5and6");
            audio.yatzy = sound("yatzy");
            audio.bonus = sound("bonus");
            audio.max = sound("max");
            audio.win1 = sound("win1");
            audio.win2 = sound("win2");
            audio.cross = sound("cross");
            audio.newGame = sound("newgame");
            // Each crowd category holds two sources.
            audio.crowdCat1 = new[] { sound("crowd1a"), sound("crowd1b") };
            audio.crowdCat2 = new[] { sound("crowd2a"), sound("crowd2b") };
            audio.crowdCat3 = new[] { sound("crowd3a"), sound("crowd3b") };

            Make.Plain("AvatarImages", null).AddComponent<AvatarImages>().material = new Material(Shader.Find("UI/AvatarMask")) { name = "AvatarMask" };

            // Online play: the lobby manager (switched off in local games) and its player prefab, served by name.
            GameObject photonPlayer = Make.Prefab("PhotonYatzyPlayer", true, false);
            photonPlayer.AddComponent<PhotonView>();
            photonPlayer.AddComponent<PhotonYatzyPlayer>();
            GameObject network = Make.Plain("NetworkManager", null);
            var lobby = network.AddComponent<Photon.PhotonYatzyLobbyManager>();
            lobby.playerPrefab = photonPlayer;
            lobby.game = game;

            GameObject controllerObject = Make.Plain("GameController", null);
            var controller = controllerObject.AddComponent<YatzyGUIController>();
            // The lobby and the controller refer to each other: guiController is set here, and
            // networkManager at the end.
            lobby.guiController = controller;

            // The die: the root carries the throw flight, the "Die" child the face (DiceVisual), with its outline,
            // glow, particles and drop shadow.
            var shadowMaterial = new Material(Shader.Find("Particles/Alpha Blended")) { name = "DropShadow" };
            // A half-transparent black tint for the drop shadow.
            shadowMaterial.SetColor("_TintColor", new Color(0, 0, 0, 0.5f));
            var glowMaterial = new Material(Shader.Find("Particles/Additive")) { name = "DropGlow" };
            // A warm yellow at 80% alpha for the glow under a die.
            glowMaterial.SetColor("_TintColor", new Color(1f, 0.85f, 0.3f, 0.8f));
            // This particle prefab is not registered; DiceVisual gets it directly.
            GameObject selectParticles = Make.Prefab("DiceSelectParticles", false, false);
            selectParticles.AddComponent<ParticleSystem>();

            GameObject dicePrefab = Make.Prefab("Dice", false, false);
            // The child "Die" holds the mesh and DiceVisual; its name is the last part of the
            // paths Host.Show prints for clicking dice.
            GameObject die = Make.Plain("Die", dicePrefab.transform, typeof(MeshFilter), typeof(MeshRenderer));
            // A half size of 0.1 makes a cube 0.2 units wide, matching controller.cubeHeight set
            // below.
            die.GetComponent<MeshFilter>().sharedMesh = GameCubeMesh(0.1f, false);
            die.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Dice" };
            var dice = die.AddComponent<DiceVisual>();
            dice.highlightMaterial = new Material(Shader.Find("Standard")) { name = "DiceHighlight" };
            dice.particleSystemPrefab = selectParticles;
            // The main throw height is one arc: 0 at the start, 1 at the midpoint and 0 at the
            // end.
            dice.diceHeightCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            // A bounce: a peak of 1 at 0.3, down at 0.65, up to 0.3 at 0.8, and down at the end.
            dice.diceHeightCurveAlt1 = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(0.65f, 0), new Keyframe(0.8f, 0.3f), new Keyframe(1, 0));
            // A lower bounce: a peak of 0.6 at 0.25, down at 0.5, up to 0.2 at 0.7, and down at
            // the end.
            dice.diceHeightCurveAlt2 = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 0.6f), new Keyframe(0.5f, 0), new Keyframe(0.7f, 0.2f), new Keyframe(1, 0));
            dice.diceRollTranslationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            dice.dropShadowMaterial = shadowMaterial;
            dice.dropGlowMaterial = glowMaterial;

            GameObject outline = Make.Plain("Outline", die.transform, typeof(MeshFilter), typeof(MeshRenderer));
            var outlineRenderer = outline.GetComponent<MeshRenderer>();
            outlineRenderer.material = new Material(Shader.Find("Unlit/Outline")) { name = "Outline" };
            // The outline renderer starts off and is switched on through OutlineEffect.
            outlineRenderer.enabled = false;
            var outlineEffect = outline.AddComponent<OutlineEffect>();
            // The welded hull with 8 shared corners, not the 24-vertex face mesh the die itself
            // uses.
            outlineEffect.sourceMesh = GameCubeMesh(0.1f, true);
            outlineEffect.outlineWidth = 0.02f;
            // Width 0.02 and view offset 0.01 are in the same units as the cube's half size of
            // 0.1.
            outlineEffect.viewOffset = 0.01f;
            dice.outline = outlineEffect;

            GameObject glow = Make.Plain("Glow", die.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Light));
            glow.GetComponent<MeshFilter>().sharedMesh = GameQuadMesh(0.3f);
            glow.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Particles/Additive")) { name = "Glow" };
            var glowLight = glow.GetComponent<Light>();
            // The light and GlowScript both start disabled.
            glowLight.enabled = false;
            var glowScript = glow.AddComponent<GlowScript>();
            glowScript.colorFrom = new Color(1f, 0.8f, 0.3f, 0.3f);
            glowScript.colorTo = new Color(1f, 0.9f, 0.5f, 0.7f);
            // A pulse from 0 up to 1 and back, between colorFrom and colorTo.
            glowScript.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            glowScript.aLight = glowLight;
            glowScript.enabled = false;
            dice.glowScript = glowScript;

            dice.groundParticleSystems = Make.Plain("GroundParticles", die.transform).AddComponent<ParticleSystem>();
            Make.Plain("Sparkles", die.transform).AddComponent<ParticleSystem>();

            GameObject shadow = Make.Plain("Shadow", die.transform, typeof(MeshFilter), typeof(MeshRenderer));
            shadow.GetComponent<MeshFilter>().sharedMesh = GameQuadMesh(0.3f);
            var shadowRenderer = shadow.GetComponent<MeshRenderer>();
            shadowRenderer.material = shadowMaterial;
            // DropShadow sits on "Die" but drives the renderer of its child "Shadow".
            var dropShadow = die.AddComponent<DropShadow>();
            dropShadow.meshRenderer = shadowRenderer;
            dice.dropShadow = dropShadow;

            // The game canvas, at the screen's centre so its world corners are screen pixels (as an overlay canvas).
            Canvas canvas = Make.Canvas("GameCanvas");
            // With the default centre pivot, a 1920×1080 screen puts the centre at (960, 540) and
            // the corners at (0, 0) and (1920, 1080).
            canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            // The reference resolution is 1920×1080, the same frame the pixel coordinates passed
            // to place below are written in.
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            canvas.gameObject.AddComponent<YatzySceneDisableOnPushScene>().OnlyCanvas = true;
            Transform root = canvas.transform;
            // Places a UI object by its lower left corner (x, y) and size, in pixels of its parent's rect.
            System.Action<GameObject, float, float, float, float> place = (go, x, y, w, h) =>
            {
                var rt = (RectTransform)go.transform;
                Rect parent = ((RectTransform)rt.parent).rect;
                rt.sizeDelta = new Vector2(w, h);
                // A RectTransform's default pivot is its centre, so the centre goes at the
                // lower-left corner plus half the size. In a 1920×1080 canvas, xMin is -960 and
                // yMin is -540, so place(scoreTable, 0, 0, 800, 1080) puts the centre at (-560,
                // 0).
                rt.localPosition = new Vector3(parent.xMin + x + w / 2, parent.yMin + y + h / 2, 0);
            };

            // The score table (left part of the screen): one row per YatzyPadRows value, each a row object with its
            // highlight and a button with the row's name; the table adds one cell per player ("Cell 1".."Cell 4").
            GameObject scoreTable = Make.Go("ScoreTable", root, typeof(Image));
            // The table fills the full height of the canvas and its left 800 pixels.
            place(scoreTable, 0, 0, 800, 1080);
            var background = scoreTable.AddComponent<ScoreTableBackground>();
            background.image = scoreTable.GetComponent<Image>();
            background.source = new Texture2D(64, 64) { name = "score-table-frame" };
            background.patchX = new Vector2(16, 48);
            background.patchY = new Vector2(16, 48);
            // Player colours in the order red, blue, green, yellow, the same order as the banner
            // sprites of the game over panels.
            background.playerColors = new[] { new Color(0.86f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.86f), new Color(0.2f, 0.7f, 0.3f), new Color(0.95f, 0.75f, 0.1f) };
            var scores = scoreTable.AddComponent<YatzyScoreTable>();
            scores.game = game;
            scores.particleSprites = new[] { Make.Sprite("particle-star") };
            // The per-player cell: a black Text, 80 by 45 pixels, with AnimatedText.
            GameObject cellPrefab = Make.Prefab("ScoreCell");
            ((RectTransform)cellPrefab.transform).sizeDelta = new Vector2(80, 45);
            cellPrefab.AddComponent<Text>().color = Color.black;
            cellPrefab.AddComponent<AnimatedText>();
            scores.cellPrefab = cellPrefab;
            // The order must follow YatzyPadRows, because row index r is cast to that enum below;
            // rowLabels holds the shown names in the same order.
            string[] rowNames = { "Ones", "Twos", "Threes", "Fours", "Fives", "Sixes", "Sum", "Bonus", "OnePair", "TwoPairs", "ThreePairs",
                "ThreeOfAKind", "FourOfAKind", "TwoTimesThree", "SmallStraight", "LargeStraight", "Royal", "FullHouse", "Chance", "Yatzy", "Total" };
            string[] rowLabels = { "Ones", "Twos", "Threes", "Fours", "Fives", "Sixes", "Sum", "Bonus", "One pair", "Two pairs", "Three pairs",
                "Three of a kind", "Four of a kind", "Two times three", "Small straight", "Large straight", "Royal", "Full house", "Chance", "Yatzy", "Total" };
            for (int r = 0; r < rowNames.Length; r++)
            {
                GameObject row = Make.Go(rowNames[r] + "Row", scoreTable.transform, typeof(Image));
                // Row r sits at y = 1080 - 50(r + 1): Ones (r = 0) is at 1030 at the top and Total
                // (r = 20) is at 30, so the 21 rows fill 1050 of the 1080 pixels.
                place(row, 0, 1080 - 50 * (r + 1), 800, 50);
                row.GetComponent<Image>().color = new Color(1f, 0.9f, 0.4f, 0.6f);
                var highlight = row.AddComponent<ImageHighlight>();
                // The button carries the rowNames entry as its name, so "click Chance" finds it.
                Button rowButton = Make.Button(rowNames[r], row.transform, rowLabels[r]);
                var action = rowButton.gameObject.AddComponent<ActionButton>();
                action.row = (YatzyPadRows)r;
                action.highlight = highlight;
                // A click goes through ActionButton.Click, which carries the row and its
                // highlight.
                rowButton.onClick.AddListener(action.Click);
                // Sum, bonus and total are computed, never picked.
                rowButton.interactable = r != (int)YatzyPadRows.PAD_SUM && r != (int)YatzyPadRows.PAD_BONUS && r != (int)YatzyPadRows.PAD_TOTAL;
                // Added in row order, so rowButtons[r] belongs to row r.
                scores.rowButtons.Add(action);
            }

            // Stars fired from a cell (a Yatzy); ScoreColumn finds the first GUIParticles of the scene.
            scores.particleRate = 50;
            GUIParticles scoreParticles = GameParticles("ScoreParticles", root, "particle-star");

            // The player list (upper right): one row per player, the current one enlarged.
            GameObject listItem = Make.Prefab("PlayerListItem");
            ((RectTransform)listItem.transform).sizeDelta = new Vector2(400, 80);
            var item = listItem.AddComponent<PlayerListObject>();
            item.playerColor = Make.Image("PlayerColor", listItem.transform);
            item.playerSprite = Make.Image("Avatar", listItem.transform);
            item.playerName = Make.Text("PlayerName", listItem.transform);
            item.offlineColor = Color.gray;
            item.smileyAnimator = Make.Go("Smiley", listItem.transform, typeof(Image), typeof(Animator)).GetComponent<Animator>();
            item.chatBubble = Make.Image("ChatBubble", listItem.transform);
            item.chatText = Make.Text("ChatText", item.chatBubble.transform);
            // The chat text is shifted 12 pixels right inside its bubble.
            item.chatText.rectTransform.localPosition = new Vector3(12, 0, 0);
            Image turnTimer = Make.Image("TurnTimer", listItem.transform);
            // The turn timer starts hidden.
            turnTimer.enabled = false;
            var itemTimer = turnTimer.gameObject.AddComponent<CountDownTimer>();
            itemTimer.image = turnTimer;
            // A pulse from 1 up to 1.2 and back to 1.
            itemTimer.animationCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.2f), new Keyframe(1, 1));
            item.countDownTimer = itemTimer;
            var startLabel = Make.Go("StartLabel", listItem.transform).AddComponent<StartLabel>();
            startLabel.playername = item.playerName;
            startLabel.startLabelGo = Make.Text("StartText", startLabel.transform, "Start!").gameObject;
            item.startLabel = startLabel;

            GameObject playerListObject = Make.Go("PlayerList", root);
            // On a 1920×1080 canvas, the right edge is at 1880 and the top at 1040, 40 pixels in
            // from the corner.
            place(playerListObject, 1480, 700, 400, 340);
            var scaling = playerListObject.AddComponent<ScalingPlayerList>();
            scaling.minSize = 1;
            // Items scale between 1 and 1.3.
            scaling.maxSize = 1.3f;
            scaling.childSize = new Vector2(400, 80);
            // yOffset -90 against an item height of 80.
            scaling.yOffset = -90;
            var playerList = playerListObject.AddComponent<PlayerList>();
            playerList.playerListObjectPrefab = listItem;
            playerList.scalingPlayerList = scaling;
            playerList.game = game;
            playerList.placeholderSprite = Make.Sprite("avatar-placeholder");
            playerList.defaultAvatarSprite = Make.Sprite("avatar-female-1");

            // The throw button (fades in and out with TweenSpriteEnable), menu and restart.
            Button throwButton = Make.Button("Throw", root, "Roll", controller.ThrowClicked);
            // Lower right, from (1560, 40) to (1880, 180), 40 pixels in from the right and bottom
            // edges.
            place(throwButton.gameObject, 1560, 40, 320, 140);
            var tween = throwButton.gameObject.AddComponent<TweenSpriteEnable>();
            tween.button = throwButton;
            // The tween drives the button's Image and all its texts, including inactive ones.
            tween.sprite = new[] { throwButton.GetComponent<Image>() };
            tween.texts = throwButton.GetComponentsInChildren<Text>(true);
            var throwDisable = throwButton.gameObject.AddComponent<AnimatedButtonDisable>();
            Button menu = Make.Button("Menu", root, "Menu", controller.Menu);
            // Menu and Restart are 100-pixel squares at x 820 and 940, just right of the 800-pixel
            // score table, with their tops at 1060.
            place(menu.gameObject, 820, 960, 100, 100);
            Button restart = Make.Button("Restart", root, "Restart", controller.RestartGame);
            place(restart.gameObject, 940, 960, 100, 100);

            // Chat (network games only): the icon opens the panel of messages, each sent by its number.
            GameObject chat = Make.Go("Chat", root, typeof(Animator));
            var chatPanel = chat.AddComponent<ChatPanel>();
            chatPanel.animator = chat.GetComponent<Animator>();
            chatPanel.game = game;
            GameObject chatIcon = Make.Go("ChatIcon", chat.transform);
            Make.Button("ChatButton", chatIcon.transform, "Chat", chatPanel.Toogle);
            GameObject chatMessages = Make.Go("ChatMessages", chatIcon.transform);
            string[] chatNames = { "WellPlayed", "GoodLuck", "Thanks", "Wow", "GoodGame", "Oops", "Zzzz", "SmileyAngry", "SmileyCry", "SmileyLaugh", "SmileyTounge", "SmileySurprice" };
            string[] chatLabels = { "Well played!", "Good luck!", "Thanks!", "Wow!", "Good game!", "Oops!", "Zzzz ...", ">:(", ":'(", ":D", ":P", ":O" };
            for (int i = 0; i < chatNames.Length; i++)
            {
                // A copy per iteration: lambdas that captured the loop variable i would all see
                // its final value, 12. With message, each button sends its own index 0–11, in the
                // order of chatNames.
                int message = i;
                Make.Button("Chat" + chatNames[i], chatMessages.transform, chatLabels[i], () => controller.SendChatMessage(message));
            }
            chatPanel.chatIcon = chatIcon;

            // The lobby of network games: searching for players, vote to start, connection problems.
            GameObject searching = Make.Go("SearchingForPlayers", root);
            Make.Text("SearchingTitle", searching.transform, "Searching for players...");
            Button voteToStart = Make.Button("VoteToStart", root, "Start now", controller.VoteToStart);
            GameObject wifi = Make.Image("WifiProblems", root).gameObject;
            // Starts hidden.
            wifi.SetActive(false);

            // The game over panels: one winner, or a shared win.
            GameObject gameOverBackground = Make.Image("GameOverBackground", root).gameObject;
            // Both panels share the score table background and the dark background panel, and both
            // hide the throw button.
            GameOverPanel single = GameOverPanelObject("GameOver", root, controller, background, gameOverBackground, new[] { throwButton.gameObject }, "Winner");
            // Only the single-winner panel sets AddPointsTxtForFirst.
            single.AddPointsTxtForFirst = true;
            GameOverPanel multi = GameOverPanelObject("GameOverMulti", root, controller, background, gameOverBackground, new[] { throwButton.gameObject }, null);
            // The shared-win panel has no title, so a BannerLabel text goes on its banner instead.
            multi.BannerLabel = Make.Text("BannerLabel", multi.Banner.transform);

            // Asking for a review after online wins.
            GameObject review = Make.Go("AppReview", root);
            Make.Text("ReviewText", review.transform, "Do you like Yatzy? Please rate it.");
            Make.Button("RateNever", review.transform, "Never", controller.RateGameNever);
            Make.Button("RateLater", review.transform, "Later", controller.RateGameLater);
            Make.Button("RateNow", review.transform, "Rate now", controller.RateGameNow);

            DebugTools(root);

            // The controller's fields are set last, once every object they point to exists.
            controller.networkManager = lobby;
            controller.game = game;
            controller.throwButtonDisable = throwDisable;
            controller.throwButtonT = tween;
            // Against the table's -3 to 3, x from 0 to 3 is its right half, which is to the
            // screen's right because the camera's right axis is +x.
            controller.boundsFrom = new Vector2(0, -2f);
            controller.boundsTo = new Vector2(3, 2f);
            // Matches the die mesh's half size of 0.1.
            controller.cubeHeight = 0.1f;
            controller.defaultAvatarSprite = Make.Sprite("avatar-female-1");
            controller.dice = new List<DiceVisual>();
            controller.scoreTable = scores;
            controller.players = new List<YatzyPlayer>();
            controller.dicePrefab = dicePrefab;
            controller.gameOverPanel = single;
            controller.gameOverMultiWinnersPanel = multi;
            // The right margin is measured against the score table's rect.
            controller.rightMarginTransform = (RectTransform)scoreTable.transform;
            controller.rightMargin = 0.1f;
            controller.searchingForPlayers = searching;
            controller.voteToStart = voteToStart.gameObject;
            controller.playerList = playerList;
            controller.showAppReview = (RectTransform)review.transform;
            controller.wifiProblems = wifi;
            // fixedY holds six positions 0.6 apart from -1.5 to 1.5, and fixedY5Dice five
            // positions 0.7 apart from -1.4 to 1.4; both stay inside the bounds' y range of -2 to
            // 2.
            controller.fixedXMinMax = new[] { 1.2f, 2.4f };
            controller.fixedY = new[] { -1.5f, -0.9f, -0.3f, 0.3f, 0.9f, 1.5f };
            controller.fixedY5Dice = new[] { -1.4f, -0.7f, 0f, 0.7f, 1.4f };
        }

        /// <summary>
        /// When title is null, the banner gets no Title text.
        /// </summary>
        static GameOverPanel GameOverPanelObject(string name, Transform root, YatzyGUIController controller, ScoreTableBackground background,
            GameObject backgroundPanel, GameObject[] hide, string title)
        {
            GameObject panelObject = Make.Go(name, root, typeof(Animator));
            var panel = panelObject.AddComponent<GameOverPanel>();
            panel.animator = panelObject.GetComponent<Animator>();
            panel.controller = controller;
            panel.scoreTableBackground = background;
            panel.backgroundPanel = backgroundPanel;
            panel.hideObjects = hide;
            // Both panels get the same two key strings.
            panel.WinnerPointsKey = "YatzyGame_WinnerPoints";
            panel.NumberOfWinnerKey = "YatzyGame_NumberOfWinner";
            panel.Banner = Make.Image("Banner", panelObject.transform);
            if (title != null) Make.Text("Title", panel.Banner.transform, title);
            // Banner sprites in the order red, blue, green, yellow, the same as the table's
            // playerColors.
            panel.bannerSprites = new[] { Make.Sprite("banner-red"), Make.Sprite("banner-blue"), Make.Sprite("banner-green"), Make.Sprite("banner-yellow") };
            var images = new Image[4];
            var names = new Text[4];
            var scores = new Text[4];
            // Four fixed slots, P1 to P4, each with an avatar, a name and a score.
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Make.Go("P" + (i + 1), panelObject.transform);
                images[i] = Make.Image("P" + (i + 1) + "Avatar", slot.transform);
                names[i] = Make.Text("P" + (i + 1) + "Name", slot.transform);
                scores[i] = Make.Text("P" + (i + 1) + "Score", slot.transform);
            }
            panel.P1Image = images[0]; panel.P2Image = images[1]; panel.P3Image = images[2]; panel.P4Image = images[3];
            panel.P1Name = names[0]; panel.P2Name = names[1]; panel.P3Name = names[2]; panel.P4Name = names[3];
            panel.P1Score = scores[0]; panel.P2Score = scores[1]; panel.P3Score = scores[2]; panel.P4Score = scores[3];
            panel.particles = Make.Plain("Confetti", panelObject.transform).AddComponent<ParticleSystem>();
            panel.guiParticles = GameParticles("Stars", panelObject.transform, "particle-confetti");

            // Play again, with the network game's countdown; at its end the button turns into a to-menu button.
            Button playAgain = Make.Button("PlayAgain", panelObject.transform, "Play again", controller.RestartGame);
            Image timerImage = Make.Image("Timer", playAgain.transform);
            var timer = timerImage.gameObject.AddComponent<CountDownTimer>();
            timer.image = timerImage;
            timer.textComponent = Make.Text("TimerText", timerImage.transform);
            timer.animationCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.2f), new Keyframe(1, 1));
            panel.countDownTimer = timer;
            // The one timer is assigned as both countDownTimer and networkGameOverTimers.
            panel.networkGameOverTimers = timer;
            panel.networkGameOverToMenu = Make.Image("ToMenuIcon", playAgain.transform);
            // The to-menu icon starts disabled.
            panel.networkGameOverToMenu.enabled = false;
            Make.Button("GameOverMenu", panelObject.transform, "Menu", controller.Menu);
            return panel;
        }

        /// <summary>
        /// Builds an unregistered particle prefab and an emitter that uses it.
        /// </summary>
        static GUIParticles GameParticles(string name, Transform parent, string sprite)
        {
            GameObject particle = Make.Prefab(name + "Particle");
            ((RectTransform)particle.transform).sizeDelta = new Vector2(24, 24);
            var image = particle.AddComponent<Image>();
            image.sprite = Make.Sprite(sprite);
            particle.AddComponent<GUIParticle>().image = image;
            var particles = Make.Add<GUIParticles>(name, parent);
            particles.size = 40;
            // Each particle lives 1.2 time units, fading from opaque white to fully transparent
            // while shrinking to 0.3 of its size.
            particles.lifetime = 1.2f;
            particles.startColor = Color.white;
            particles.endColor = new Color(1, 1, 1, 0);
            particles.startSize = Vector3.one;
            particles.endSize = Vector3.one * 0.3f;
            // The acceleration has only a downward y part.
            particles.acceleration = new Vector3(0, -300, 0);
            particles.particlePrefabs = new[] { particle };
            particles.velocity = 600;
            // The emitter emits 60 particles at 600, the velocity set above.
            particles.emissionRate = 60;
            return particles;
        }

        /// <summary>A cube of half size h: 24 vertices (4 per face) and 12 triangles, or 8 shared corners when welded.</summary>
        static Mesh GameCubeMesh(float h, bool welded)
        {
            var verts = new List<Vector3>();
            var uv = new List<Vector2>();
            var tris = new List<int>();
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
            // Two faces per axis: a picks the axis, and s takes +1, then -1.
            for (int a = 0; a < 3; a++)
                for (int s = 1; s >= -1; s -= 2)
                {
                    // n is the face centre, and u and v run along the two other axes in cyclic
                    // order; for a = 0 (x), u is along y and v along z.
                    Vector3 n = axes[a] * (s * h), u = axes[(a + 1) % 3] * h, v = axes[(a + 2) % 3] * h;
                    // The corners go around the face: (-u, -v), (+u, -v), (+u, +v), (-u, +v).
                    Vector3[] corners = { n - u - v, n + u - v, n + u + v, n - u + v };
                    var index = new int[4];
                    for (int k = 0; k < 4; k++)
                    {
                        // In welded mode, IndexOf reuses a corner that an earlier face added, so
                        // each of the 8 corners, shared by 3 faces, is stored once. Unwelded, the
                        // -1 forces a new vertex every time, giving 6 × 4 = 24.
                        index[k] = welded ? verts.IndexOf(corners[k]) : -1;
                        if (index[k] < 0)
                        {
                            index[k] = verts.Count;
                            verts.Add(corners[k]);
                            // The UV follows the corner: k = 0 gives (0, 0), 1 gives (1, 0), 2
                            // gives (1, 1) and 3 gives (0, 1); a welded corner keeps the UV of the
                            // first face that added it.
                            uv.Add(new Vector2(k == 1 || k == 2 ? 1 : 0, k >= 2 ? 1 : 0));
                        }
                    }
                    // The same outward winding on every face.
                    tris.AddRange(s > 0 ? new[] { index[0], index[1], index[2], index[0], index[2], index[3] }
                                        : new[] { index[0], index[2], index[1], index[0], index[3], index[2] });
                }
            var mesh = new Mesh { name = welded ? "DiceOutlineHull" : "Dice" };
            mesh.vertices = verts.ToArray();
            mesh.uv = uv.ToArray();
            // The triangles are assigned after the vertices, because Unity rejects indices beyond
            // the current vertex count.
            mesh.triangles = tris.ToArray();
            return mesh;
        }

        /// <summary>A square of the given size in the XY plane: 4 vertices, 2 triangles.</summary>
        static Mesh GameQuadMesh(float size)
        {
            // h is the half size, so size 6 puts the corners at ±3.
            float h = size / 2;
            var mesh = new Mesh { name = "Quad" };
            mesh.vertices = new[] { new Vector3(-h, -h, 0), new Vector3(h, -h, 0), new Vector3(h, h, 0), new Vector3(-h, h, 0) };
            mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
            // Both triangles, 0-2-1 and 0-3-2, run clockwise as seen from -z.
            mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
            return mesh;
        }
    }
}
