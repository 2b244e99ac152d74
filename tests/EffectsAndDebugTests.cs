// Sound and music, graphics quality, debug tools and MLog, more games, the visual effects.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using YatzyHost;

namespace YatzyTests
{
    /// <summary>
    /// Tests either boot the host through Harness and drive it with Run commands, or build
    /// components directly and step frames or time themselves.
    /// </summary>
    public class EffectsAndDebugTests : Harness
    {
        public override void Dispose()
        {
            // debugNetwork is static, so a test that turns debug mode on would leave it set for
            // the tests after it; it is cleared before the base teardown.
            PhotonYatzyPlayer.debugNetwork = false;
            base.Dispose();
        }

        /// <summary>
        /// The taps are issued back to back with no Wait between them, so one call is one quick
        /// burst of count taps on the Logo.
        /// </summary>
        static void Taps(int count) { for (int i = 0; i < count; i++) Run("click Logo"); }

        /// <summary>
        /// The game starts with whatever configuration is saved, so a test that changes the player
        /// count must set PlayerPrefs before calling this; it returns once YatzyGame exists and is
        /// in PlayerSelection, with a limit of 10.
        /// </summary>
        static void StartGame()
        {
            Run("click NewGame");
            Run("click Start");
            WaitUntil(() => Find<YatzyGame>() != null && Find<YatzyGame>().gameState == YatzyGameState.PlayerSelection, 10);
        }

        /// <summary>
        /// Only the red channel and alpha are checked: red within 0.01 of 0.5 and fully opaque,
        /// whatever green and blue are.
        /// </summary>
        static bool Gray(Color c) { return Mathf.Abs(c.r - 0.5f) < 0.01f && c.a == 1f; }

        [Fact]
        public void Music_JingleThenMusic_ToggleFlipsMusicIconAndSetting_KeptAfterRestart()
        {
            Boot();
            Wait(3);
            // Filtering to the two clips keeps other sounds, such as the die spinning in, out of
            // the order check: the jingle must come first and the music after it.
            Assert.Equal(new[] { "jingle", "music" }, AudioSource.PlayedClips.Where(c => c == "jingle" || c == "music"));
            // The menu's die has spun in; a tap spins it again with one of its sounds.
            Run("click MenuDie");
            Assert.Contains(AudioSource.PlayedClips.Last(), new[] { "spin1", "spin2" });
            MusicPlayer player = Find<MusicPlayer>();
            // One click must stop the playing source, save 0 under isMusicEnabled and switch the
            // icon to the MusicOff sprite.
            Run("click Music");
            Assert.False(player.audioSource.isPlaying);
            Assert.Equal(0, PlayerPrefs.GetInt("isMusicEnabled"));
            Assert.Equal("MusicOff", Find<ToogleMusicButton>().imageComponent.sprite.name);

            // After a restart the saved setting must hold: with music off, neither the jingle nor
            // the music may play even within Wait(4), longer than the three that sufficed above.
            Engine.Reset();
            Boot();
            Wait(4);
            Assert.DoesNotContain("music", AudioSource.PlayedClips);
            Assert.DoesNotContain("jingle", AudioSource.PlayedClips);
            Assert.Equal("MusicOff", Find<ToogleMusicButton>().imageComponent.sprite.name);
            // Turning it back on must start the new MusicPlayer at once and save 1.
            Run("click Music");
            Assert.True(Find<MusicPlayer>().audioSource.isPlaying);
            Assert.Equal(1, PlayerPrefs.GetInt("isMusicEnabled"));
            Assert.Empty(errors);
        }

        /// <summary>
        /// Only options 0 and 1 are run because Fantastic is the starting level, checked first, so
        /// choosing it would show no change; the dropdown index maps straight to the level.
        /// </summary>
        [Theory]
        [InlineData(0, YatzyGraphicsQualityLevel.Fastest)]
        [InlineData(1, YatzyGraphicsQualityLevel.Good)]
        public void Quality_DropdownAppliesAndSavesTheLevel_AppliedAgainAtNextStart(int option, YatzyGraphicsQualityLevel level)
        {
            Boot();
            Assert.Equal((int)YatzyGraphicsQualityLevel.Fantastic, QualitySettings.GetQualityLevel());
            Run("select Quality " + option);
            Assert.Equal((int)level, QualitySettings.GetQualityLevel());
            // The level is saved as its int value under the key YatzyGraphicsQualityLevel.
            Assert.Equal((int)level, PlayerPrefs.GetInt("YatzyGraphicsQualityLevel"));

            // After the restart both QualitySettings and the dropdown must come back to the saved
            // level rather than to Fantastic.
            Engine.Reset();
            Boot();
            Assert.Equal((int)level, QualitySettings.GetQualityLevel());
            Assert.Equal(option, Find<YatzyGraphicsQuality>().dropdown.value);
            Assert.Empty(errors);
        }

        [Fact]
        public void DebugTaps_TenQuickOnesTurnDebugModeOn_TwentyClearTheSavedData()
        {
            Boot();
            Wait(1);
            // Five quick taps, then Wait(1), a pause long enough to start the count again.
            Taps(5);
            Wait(1);
            // A slow tap starts the count again, so only the last five of these count.
            Taps(6);
            // Five counted taps are not enough, so DebugEnabled has no instance yet.
            Assert.True(DebugEnabled.instance == null);
            Taps(5);
            // With five more the count reaches ten, which must create DebugEnabled, turn on
            // network debugging and make the fake social login succeed.
            Assert.True(DebugEnabled.instance != null);
            Assert.True(PhotonYatzyPlayer.debugNetwork);
            Assert.True(SocialLogin.FakeLogin());

            // Probe is a marker key: ten further quick taps bring the burst to twenty, which must
            // delete every saved key and leave the PlayerPrefs file as an empty JSON object.
            PlayerPrefs.SetInt("Probe", 1);
            Taps(10);
            Assert.False(PlayerPrefs.HasKey("Probe"));
            Assert.Equal("{}", File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json")).Trim());

            // The setup screen offers the Debug rules, and the game screen shows the debug line.
            Run("click NewGame");
            // In debug mode the US rules button is relabelled Debug, and choosing it must give
            // YatzyGameRules.DebugGame.
            Assert.Equal("Debug", Host.Find("RulesUS(Clone)").GetComponentInChildren<Text>().text);
            Run("click RulesUS(Clone)");
            Run("click Start");
            WaitUntil(() => Find<YatzyGame>() != null && Find<YatzyGame>().gameState == YatzyGameState.PlayerSelection, 10);
            Assert.Equal(YatzyGameRules.DebugGame, Find<YatzyGame>().rules);
            Assert.Contains("DebugInfo: P 0 Dice 1 Round 0", Run("show"));
            Assert.Empty(errors);
        }

        [Fact]
        public void MLog_KeepsEntriesPerCategory_ViewerListsTheChosenCategory()
        {
            Boot();
            Wait(1);
            // Eleven quick taps pass the ten-tap threshold for debug mode while staying far below
            // the twenty that clears saved data.
            Taps(11);
            StartGame();
            Run("click Log");
            Run("click LogAddTest");
            Run("click LogRefresh");
            // The category is chosen by its index in MLog.log.categories, so the dropdown's
            // options must be in that list's order.
            Run("select LogCategories " + MLog.log.categories.IndexOf("Test2"));
            MLogViewer viewer = Find<MLogViewer>();
            Transform grid = viewer.gridLayoutGroup.transform;
            // Three entries of id, frame, time and two values.
            Assert.Equal(15, grid.childCount);
            // Fifteen cells in five columns make three rows, one per Test2 entry.
            Assert.Equal(5, viewer.gridLayoutGroup.constraintCount);
            string[] texts = Enumerable.Range(0, 15).Select(i => grid.GetChild(i).GetComponent<Text>().text).ToArray();
            // Cells 5r + 3 and 5r + 4 hold the two values of row r: row 0 has 123 and Hello2, row
            // 1 456 and World2, row 2 789 and World2.
            Assert.Equal(new[] { "123", "Hello2", "456", "World2", "789", "World2" }, new[] { texts[3], texts[4], texts[8], texts[9], texts[13], texts[14] });

            // Ids count every entry; each category keeps its last ten.
            int before = MLog.log.logCount;
            // Twelve entries into a category that keeps ten drop the first two, so values 2 to 11
            // remain.
            for (int i = 0; i < 12; i++) MLog.Log("Cap", i);
            List<MLogEntry> cap = MLog.log.GetLogEntries("Cap");
            Assert.Equal(Enumerable.Range(2, 10).Select(i => i.ToString()), cap.Select(e => e.values[0]));
            // Entry i gets id before + i, the logCount when it was added, so the first kept entry
            // (i = 2) has before + 2 and logCount ends 12 higher though only ten entries remain.
            Assert.Equal(before + 2, cap[0].id);
            Assert.Equal(before + 12, MLog.log.logCount);
            // Test2 still has its three entries: the cap applies per category.
            Assert.Equal(3, MLog.log.GetLogEntries("Test2").Count);
            // Cap is listed once although it was logged twelve times.
            Assert.Single(MLog.log.categories, "Cap");
            Assert.Empty(errors);
        }

        [Fact]
        public void DebugOnline_RequestedLogIsSavedPerPlayerUnderTheExportPath_TurnTimeIsAQuarter()
        {
            Boot();
            Wait(1);
            Taps(11);
            Run("click NewGame");
            Run("click Online");
            Run("click Start");
            WaitUntil(() => Find<PhotonYatzyPlayer>() != null, 20);
            // A locally logged Report entry must reach the exported file, named exportPath with a
            // 0_ prefix, which the test name ties to the player; its text must contain the entry's
            // ToString.
            MLog.Log("Report", 7, "x");
            Run("click RequestLogs");
            string text = File.ReadAllText(Path.Combine(dataDir, "0_" + MLog.log.exportPath));
            Assert.Contains(MLog.log.GetLogEntries("Report")[0].ToString(), text);

            // The turn's countdown runs 5 s instead of 20.
            Find<PhotonYatzyPlayer>().NotifyStartGame(1);
            WaitUntil(() => Find<YatzyGame>().gameState == YatzyGameState.PlayerSelection, 10);
            // Wait(2.5f) is half of the 5 s debug countdown, so the fill must round to 0.5 at one
            // decimal place; with 20 s it would be far from 0.5 whichever way the fill runs.
            Wait(2.5f);
            // The row is looked up by the local Photon player's ID.
            PlayerListObject row = Find<YatzyGUIController>().playerList.GetPlayerListObject(new PlayerID(PhotonNetwork.player.ID));
            Assert.Equal(0.5f, row.countDownTimer.image.fillAmount, 1);
            Assert.Empty(errors);
        }

        [Fact]
        public void ScoreTable_GridLinesAtTheCellRows_HighlightOnRowsThatScore()
        {
            Boot();
            StartGame();
            ScoreTableBackground background = Find<ScoreTableBackground>();
            Texture2D texture = background.image.sprite.texture;
            // The background is drawn into an 800 by 1080 texture.
            Assert.Equal(new[] { 800, 1080 }, new[] { texture.width, texture.height });
            float scale = background.GetScaleFactor();
            // The loop runs to i == rows, so GetCellRect is also asked for the edge after the last
            // row; each cell rect is scaled into texture pixels first.
            for (int i = 0; i <= background.rows; i++)
            {
                int top = Mathf.RoundToInt(background.GetCellRect(i).y * scale);
                // At column 100 the pixel just below a cell's top edge (top - 1) must be the grey
                // line and the pixel at top must not be, so the lines sit exactly at the cell rows
                // with no off-by-one.
                Assert.True(Gray(texture.GetPixel(100, top - 1)), "line under cell row " + i);
                Assert.False(Gray(texture.GetPixel(100, top)), "cell row " + i);
            }

            Wait(0.5f);
            // Null slots and cells with disableSelectionHighlight are skipped; a cell is
            // highlighted exactly when its virtualScore is above zero, and then at alpha 0.6.
            foreach (ScoreCell cell in Find<YatzyScoreTable>().scoreColumns[0].scores.Where(c => c != null && !c.disableSelectionHighlight))
            {
                Image image = cell.imageHighlight.GetComponent<Image>();
                Assert.Equal(cell.virtualScore > 0, image.enabled);
                if (image.enabled) Assert.Equal(0.6f, image.color.a, 2);
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void NinePatch_TopBandTakesTheSourceTopBandsHeight()
        {
            var source = new Texture2D(8, 8);
            // Each source pixel encodes its position, red x/8 and green y/8, so a destination
            // pixel shows which source pixel it came from.
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++) source.SetPixel(x, y, new Color(x / 8f, y / 8f, 0, 1));
            var dest = new Texture2D(20, 20);
            new TexturePainter(dest).DrawPatch9Texture(source, new Rect(0, 0, 8, 8), new Rect(0, 0, 20, 20), new Vector2(2, 6), new Vector2(2, 5));
            // All 400 destination pixels must come out opaque, as every source pixel is.
            Assert.All(dest.GetPixels(), c => Assert.Equal(1f, c.a));
            // Source row 7 is the source's top row and row 19 the destination's top, so the top
            // band must be copied without vertical scaling: pixel (1, 7) lands on (1, 19).
            Assert.Equal(source.GetPixel(1, 7), dest.GetPixel(1, 19));
        }

        [Fact]
        public void HeldDie_OutlineClosesOverTheSilhouette_GlowAndSounds()
        {
            Boot();
            StartGame();
            DiceVisual die = Find<YatzyGUIController>().dice[0];
            // Clicking a free die holds it; the outline mesh is read one frame later.
            die.OnMouseDown();
            Frames(1);
            Mesh outline = die.outline.GetComponent<MeshFilter>().sharedMesh;
            // One quad per silhouette edge: a cube seen from above shows at least four.
            Assert.True(outline.vertices.Length >= 16 && outline.vertices.Length % 4 == 0, "outline vertices " + outline.vertices.Length);
            Assert.True(die.outline.GetComponent<MeshRenderer>().enabled);
            Assert.True(die.glowScript.enabled && die.glowScript.aLight.enabled);
            Assert.Equal("hold", AudioSource.PlayedClips.Last());

            // Four dice rolled play the three-and-four sound.
            Run("click Throw");
            Assert.Equal("roll3and4", AudioSource.PlayedClips.Last());
            // Once the throw has ended the held die is clicked again, which must release it, hide
            // the outline and play release.
            WaitUntil(() => Find<YatzyGame>().gameState == YatzyGameState.PlayerSelection, 5);
            die.OnMouseDown();
            Assert.False(die.outline.GetComponent<MeshRenderer>().enabled);
            Assert.Equal("release", AudioSource.PlayedClips.Last());
            Assert.Empty(errors);
        }

        [Fact]
        public void ScoredRows_PlayYatzyThenBonusThenMaxElseCross_ZeroIsSilent()
        {
            Boot();
            // With one player every turn returns to the same player, so the helper can keep
            // scoring for game.currentPlayerTurn.
            PlayerPrefs.SetInt("YatzyGameConfig.numberOfPlayers", 1);
            StartGame();
            YatzyGame game = Find<YatzyGame>();
            // Each call forces the dice to the given faces (each digit minus '0' gives its
            // DiceValue) while throws remain, waits for the throw to end, clicks the row's button
            // twice and returns the score sounds played since, space-joined, ignoring every other
            // clip.
            System.Func<string, YatzyPadRows, string> score = (faces, row) =>
            {
                WaitUntil(() => game.gameState == YatzyGameState.PlayerSelection && game.diceThrown < 3, 5);
                Assert.True(game.BeginRollDice(faces.Select(f => (DiceValue)(f - '0')).ToArray(), game.currentPlayerTurn));
                WaitUntil(() => game.gameState == YatzyGameState.PlayerSelection, 5);
                int played = AudioSource.PlayedClips.Count;
                Find<YatzyGUIController>().scoreTable.rowButtons.First(b => b.row == row).Click();
                Find<YatzyGUIController>().scoreTable.rowButtons.First(b => b.row == row).Click();
                return string.Join(" ", AudioSource.PlayedClips.Skip(played).Where(c => new[] { "yatzy", "bonus", "max", "cross" }.Contains(c)));
            };
            // 66666 in sixes is 30, the row's maximum, so max plays.
            Assert.Equal("max", score("66666", YatzyPadRows.PAD_SIXS));
            // Five sixes in the Yatzy row play yatzy, which the test name ranks first.
            Assert.Equal("yatzy", score("66666", YatzyPadRows.PAD_YATZY));
            // 55551 in fives is 20, below the maximum of 25, so cross plays.
            Assert.Equal("cross", score("55551", YatzyPadRows.PAD_FIVES));
            // 44441 in fours is 16, bringing the upper rows to 66 (30 + 20 + 16), which earns the
            // bonus here, and bonus is ranked above max and cross.
            Assert.Equal("bonus", score("44441", YatzyPadRows.PAD_FOURS));
            // 22222 in ones scores 0, and a zero plays none of the four sounds, not even cross.
            Assert.Equal("", score("22222", YatzyPadRows.PAD_ONES));
            // 33332 in threes is 12 of a possible 15 with the bonus already earned, so the plain
            // cross plays.
            Assert.Equal("cross", score("33332", YatzyPadRows.PAD_THREES));
            Assert.Empty(errors);
        }

        [Fact]
        public void OutlinePath_ClosesOverTheCubesSilhouette()
        {
            // Corners (x, y, z) at index 4x + 2y + z; seen along the diagonal the silhouette is the hexagon
            // 4-6-2-3-1-5, given here shuffled and in mixed directions.
            var corners = Enumerable.Range(0, 8).Select(i => new Vector3(i >> 2, (i >> 1) & 1, i & 1)).ToArray();
            // Six edges as pairs of corner indices: 2-6, 1-3, 4-6, 5-1, 2-3 and 4-5.
            var segments = new List<int> { 2, 6, 1, 3, 4, 6, 5, 1, 2, 3, 4, 5 };
            List<int> path = ShortestPathLineSegments.FindShortestPath(segments, corners);
            // Six edges as a chain of pairs give 12 entries; each pair must start where the one
            // before ended and the last must end where the first began, for example
            // 4,6,6,2,2,3,3,1,1,5,5,4.
            Assert.Equal(12, path.Count);
            for (int i = 2; i < path.Count; i += 2) Assert.Equal(path[i - 1], path[i]);
            Assert.Equal(path[0], path[path.Count - 1]);
            var edges = new HashSet<(int, int)>();
            // Edges are stored lowest index first, so a reversed segment counts as the same edge;
            // six distinct ones mean none was dropped or repeated.
            for (int i = 0; i < path.Count; i += 2) edges.Add((Mathf.Min(path[i], path[i + 1]), Mathf.Max(path[i], path[i + 1])));
            Assert.Equal(6, edges.Count);
        }

        [Fact]
        public void MoreGames_LogsItsEvent_OpensStoreLinks_DropsEntriesWithoutId_PassesDrags()
        {
            Boot();
            var log = new List<string>();
            System.Action<LogType, string> inner = Debug.handler;
            // The previous handler still receives every message; this one only records the text as
            // well.
            Debug.handler = (type, text) => { log.Add(text); inner(type, text); };
            Run("click MoreGames");
            Assert.Contains("[analytics] firebase more_games_menu", log);
            // The Mahjong entry has no id, so it must not be shown at all.
            Assert.Null(Host.Find("Mahjong"));
            Run("click SudokuIcon");
            Assert.Contains("[device] open URL http://play.google.com/store/apps/details?id=com.example.sudoku", log);

            var entry = Host.Find("SolitaireIcon").GetComponent<OtherGamesScript>();
            // A drag on an entry must be passed on to the ScrollRect: pointerDrag ends as the
            // scroll view, and a 400-unit vertical drag leaves it at 0.5.
            var drag = new PointerEventData { delta = new Vector2(0, 400) };
            entry.OnBeginDrag(drag);
            entry.OnDrag(drag);
            entry.OnEndDrag(drag);
            Assert.Equal(Find<ScrollRect>().gameObject, drag.pointerDrag);
            Assert.Equal(0.5f, Find<ScrollRect>().verticalNormalizedPosition, 3);

            Run("click Back");
            // Back returns to the main menu; the wait allows 2 for the transition.
            WaitUntil(() => Host.Find("NewGame") != null, 2);
            Assert.Empty(errors);
        }

        /// <summary>Exceptions that the engine logged, for tests that build objects without the host.</summary>
        static List<string> LoggedExceptions()
        {
            var list = new List<string>();
            System.Action<LogType, string> inner = Debug.handler;
            // The handler stays installed after this returns, so the list keeps filling with
            // exceptions logged later, while other log types pass through uncollected.
            Debug.handler = (type, text) => { if (type == LogType.Exception) list.Add(text); inner(type, text); };
            return list;
        }

        [Fact]
        public void Effects_GlowHasItsLightAtOnEnable_CameraOrbitsThePivot_SpiralRisesOnePerTurn()
        {
            List<string> exceptions = LoggedExceptions();
            // Adding GlowScript to an object that already has MeshRenderer and Light must not
            // throw, and its light must already be found and enabled when AddComponent returns.
            GlowScript glow = new GameObject("glow", typeof(MeshRenderer), typeof(Light)).AddComponent<GlowScript>();
            Assert.Empty(exceptions);
            Assert.True(glow.aLight.enabled);

            var cam = new GameObject("cam");
            // The camera starts 6 from the pivot (z -3 against 3, same x and y); after two frames
            // of orbiting with rotateY 90 that distance must be unchanged.
            cam.transform.position = new Vector3(1, 2, -3);
            var orbit = cam.AddComponent<RotateCameraAroundPivot>();
            orbit.atPoint = new Vector3(1, 2, 3);
            orbit.rotateY = 90;
            SpiralEffect spiral = new GameObject("spiral").AddComponent<SpiralEffect>();
            Frames(2);
            Assert.Equal(6f, Vector3.Distance(cam.transform.position, orbit.atPoint), 3);
            // Point 30 of the spiral's line must be at height 1, the rise of one turn by the test
            // name.
            Assert.Equal(1f, spiral.GetComponent<LineRenderer>().GetPosition(30).y, 3);
        }

        [Fact]
        public void Highlight_TurnedOffAndQuicklyOnAgain_EndsHighlighted()
        {
            Image image = new GameObject("row", typeof(Image)).GetComponent<Image>();
            // Alpha 0.8 is the image's own; after off and on again the highlight must return to it
            // rather than stay faded.
            image.color = new Color(1, 1, 1, 0.8f);
            ImageHighlight highlight = image.gameObject.AddComponent<ImageHighlight>();
            highlight.SetState(ImageHighlightType.Highlight);
            Wait(0.5f);
            // Off and straight back on with no time between: the later call must win once the half
            // second has passed.
            highlight.SetState(ImageHighlightType.NonClickable);
            highlight.SetState(ImageHighlightType.Highlight);
            Wait(0.5f);
            Assert.True(image.enabled);
            Assert.Equal(0.8f, image.color.a, 3);
        }

        [Fact]
        public void Buttons_EnabledWhileHiddenOrNeverShown_BecomeUsable_MusicButtonWithoutPlayer()
        {
            Button button = Make.Button("Throw", null, "Throw");
            var disable = button.gameObject.AddComponent<AnimatedButtonDisable>();
            // Disabling starts an animation; the object is then deactivated and re-enabled while
            // hidden, and the button must be interactable at once.
            disable.SetInteractable(false);
            Wait(0.5f);
            button.gameObject.SetActive(false);
            disable.SetInteractable(true);
            Assert.True(button.interactable);

            var hidden = new GameObject("hidden");
            // The parent is inactive, so the button has never been active; SetEnabled(false) must
            // still disable both the button and its image.
            hidden.SetActive(false);
            Button never = Make.Button("Never", hidden.transform);
            var tween = never.gameObject.AddComponent<TweenSpriteEnable>();
            tween.button = never;
            tween.sprite = new[] { never.GetComponent<Image>() };
            tween.texts = new Text[0];
            tween.SetEnabled(false);
            Assert.False(never.enabled);
            Assert.False(never.GetComponent<Image>().enabled);

            // A music button with no MusicPlayer in the scene must toggle without throwing.
            new GameObject("music").AddComponent<ToogleMusicButton>().ToogleMusic();
        }

        [Fact]
        public void ToggleRowTint_AwakeBeforeTheRows_FollowsTheSelection_StopsWhenDestroyed()
        {
            List<string> exceptions = LoggedExceptions();
            var root = new GameObject("root");
            // The root is inactive while built, so both components wake only at activation, and
            // the tint may wake before the row it reads; no exception may result.
            root.SetActive(false);
            Image tinted = Make.Image("Tinted", root.transform);
            var tint = tinted.gameObject.AddComponent<ToogleButtonChangeSpriteColor>();
            var row = Make.Go("Row", root.transform).AddComponent<ToggleButtonImg>();
            Button first = Make.Button("First", row.transform), second = Make.Button("Second", row.transform);
            // Both sprite arrays are the same three-element array, left null.
            row.buttonSprite = row.selectedButtonSprite = new Sprite[3];
            tint.associatedButton = first;
            tint.toggleButtonImage = row;
            tint.selectedColor = Color.green;
            tint.deSelectedColor = Color.red;
            root.SetActive(true);
            Frames(1);
            Assert.Empty(exceptions);
            // first is the associated button and is selected at start, so the tint is green;
            // selecting index 1 turns it red.
            Assert.Equal(Color.green, tinted.color);
            row.SetSelectedIndex(1);
            Assert.Equal(Color.red, tinted.color);

            // After the tint is destroyed, selecting first again must leave the colour red, so the
            // destroyed component no longer reacts.
            Object.Destroy(tint);
            Frames(1);
            row.SetSelectedIndex(0);
            Assert.Equal(Color.red, tinted.color);
        }

        [Fact]
        public void Outline_OfASingleSilhouetteEdge_IsOneQuad()
        {
            var cam = new GameObject("cam", typeof(Camera));
            cam.tag = "MainCamera";
            // The camera sits at x -10 looking along +x at the middle of the ridge.
            cam.transform.position = new Vector3(-10, 0.5f, 0.5f);
            cam.transform.LookAt(new Vector3(0, 0.5f, 0.5f));
            // A roof ridge seen from one side: one slope faces the camera, the other faces away.
            var mesh = new Mesh
            {
                vertices = new[] { new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(-1, 0, 0.5f), new Vector3(1, 0, 0.5f) },
                triangles = new[] { 0, 1, 2, 1, 0, 3 }
            };
            var outline = new GameObject("ridge").AddComponent<OutlineEffect>();
            outline.sourceMesh = mesh;
            outline.EnableEffect();
            // Triangles 0-1-2 and 1-0-3 share only edge 0-1, and with one facing the camera and
            // one facing away, that is the single silhouette edge; the open border edges give
            // none, so the outline is one quad of four vertices.
            Assert.Equal(4, outline.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        }
    }
}
