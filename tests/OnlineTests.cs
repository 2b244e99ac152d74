// Online play through the Photon stand-in (room search, start, the RPC loop, forced moves), chat, lost connection, app review.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace YatzyTests
{
    public class OnlineTests : Harness
    {
        /// <summary>
        /// Every log text seen after BootLogged, for asserting messages that appear only in the
        /// log, such as the store request.
        /// </summary>
        readonly List<string> logs = new List<string>();

        static YatzyGame Game { get { return Find<YatzyGame>(); } }
        static YatzyGUIController Gui { get { return Find<YatzyGUIController>(); } }
        static PlayerListObject Row(int photonId) { return Gui.playerList.GetPlayerListObject(new PlayerID(photonId)); }

        void BootLogged()
        {
            Boot();
            // The handler in place after Boot is kept and called from the wrapper, so its handling
            // still runs while logs also records each text.
            Action<LogType, string> inner = Debug.handler;
            Debug.handler = (type, text) => { logs.Add(text); inner(type, text); };
        }

        /// <summary>Setup screen: online, EU rules, 5 dice, the name Tester, a public room or a secret word; start.</summary>
        static void GoOnline(string secretWord)
        {
            Run("click NewGame");
            Run("click Online");
            Run("click RulesEU");
            Run("click Dice5");
            Run("type OnlineName Tester");
            if (secretWord == null) Run("click Public");
            else { Run("click Private"); Run("type SecretWord " + secretWord); }
            Run("click Start");
            // Returns once a room is joined and this client's seat exists; the bound covers the
            // room search.
            WaitUntil(() => PhotonNetwork.room != null && Gui.players.Count > 0, 10);
        }

        /// <summary>
        /// Custom properties of every remote player added here: an avatar sprite and no start vote
        /// yet.
        /// </summary>
        static Hashtable Props() { return new Hashtable { { "spritename", "avatar-male-2" }, { "votestart", false } }; }

        /// <summary>Another client joins this room and spawns its player (its RPCs are sent by the test).</summary>
        static PhotonPlayer Join(string name, out PhotonView view)
        {
            // Adds a remote client to the room, then instantiates its player object under that
            // client. Frames(1) lets the new objects run a frame before the test sends RPCs for
            // them.
            PhotonPlayer p = PhotonNetwork.StandInAddRemotePlayer(name, Props());
            view = PhotonNetwork.StandInRemoteInstantiate(p, "PhotonYatzyPlayer").GetComponent<PhotonView>();
            Frames(1);
            return p;
        }

        static void Vote(PhotonPlayer p)
        {
            // The second table holds Photon's expected values, so the vote is set to true only
            // while it is still false.
            p.SetCustomProperties(new Hashtable { { "votestart", true } }, new Hashtable { { "votestart", false } });
        }

        /// <summary>Clicks an open row of the current seat twice (the second click confirms a row that scores 0).</summary>
        static void ClickOpenRow()
        {
            // Picks the first button whose row the current seat may still choose;
            // FindObjectsOfType has no set order, so which open row is picked may vary.
            ActionButton row = UnityEngine.Object.FindObjectsOfType<ActionButton>().First(b => Game.IsValidChoice(Game.currentPlayerTurn, b.row));
            Run("click " + row.name);
            Run("click " + row.name);
        }

        [Fact]
        public void Public_room_alone_connect_RPC_loop_to_game_over_review_and_disconnect()
        {
            BootLogged();
            // Four earlier online games make this the fifth, the one that later brings the review
            // panel.
            YatzyStat.GetInstance().onlineGames = 4;
            GoOnline(null);
            // Alone in the room, this client is the master.
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Equal("Tester", PhotonNetwork.player.NickName);
            string lobby = Run("show");
            Assert.Contains("PlayerList/PlayerListItem(Clone)/PlayerName: Tester", lobby);
            Assert.Contains("SearchingTitle: Searching for players...", lobby);
            Assert.DoesNotContain("VoteToStart", lobby);
            // Three rows of the four-seat list are waiting for players.
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<PlayerListObject>().Count(o => o.IsWaiting()));
            // After 31 s a public room with one player still has not started; the 30 s start needs
            // a second player, as a later test shows.
            Wait(31);
            Assert.Equal(YatzyGameState.NetworkLobby, Game.gameState);

            // The lobby starts no game alone: the start RPC as the master sends it (InvokeStartNetworkGame).
            Find<PhotonYatzyPlayer>().NotifyStartGame(1);
            // This client holds the only seat, so each loop plays one open row, and turns ends as
            // the number of rows.
            int turns = 0;
            while (true)
            {
                WaitUntil(() => Game.gameState == YatzyGameState.PlayerSelection || Game.gameState == YatzyGameState.GameOver, 10);
                if (Game.gameState == YatzyGameState.GameOver) break;
                // Only on the first turn: hold die 0 by clicking its object and throw. diceThrown
                // of 2 means the first throw came with the turn, and the held face must stay.
                if (turns == 0)
                {
                    Assert.DoesNotContain("VoteToStart", Run("show"));
                    // The countdown timer shows on this player's row during its turn.
                    Assert.True(Row(PhotonNetwork.player.ID).countDownTimer.image.enabled);
                    DiceValue held = Game.GetDiceFaces()[0];
                    Run("click Dice 0/Die");
                    Run("click Throw");
                    WaitUntil(() => Game.diceThrown == 2 && Game.gameState == YatzyGameState.PlayerSelection, 5);
                    Assert.Equal(held, Game.GetDiceFaces()[0]);
                }
                ClickOpenRow();
                turns++;
            }
            // Fifteen rows in a five-dice EU game.
            Assert.Equal(15, turns);
            // The log records each RPC with its target: the start goes to All, and throws and row
            // choices appear both toward MasterClient and toward Others.
            foreach (string rpc in new[] { "RPCNotifyStartGame All", "RpcRollDice MasterClient", "RpcRollDice Others", "RPCSetSelected Others", "PRCPlayerAction MasterClient", "PRCPlayerAction Others" })
                Assert.Contains(rpc, PhotonNetwork.StandInRPCLog);

            Wait(1.2f);
            string over = Run("show");
            Assert.Contains("GameOver/P1/P1Name: Tester", over);
            Assert.Contains("PlayAgain [button] Play again 10", over);
            // The final total is posted to the EU highscore leaderboard.
            Assert.Contains(new KeyValuePair<string, long>("LEADERBOARD_ID_EU_HIGHSCORE", Gui.scoreTable.GetTotalScore(0)), Social.StandInScores);
            // The review (fifth online game, won) opens 2 s after the panel.
            Wait(1.5f);
            // By the earlier wait plus 1.5 s the review panel is still closed; 0.6 s later it is
            // open.
            Assert.False(Gui.showAppReview.gameObject.activeSelf);
            Wait(0.6f);
            Assert.True(Gui.showAppReview.gameObject.activeSelf);
            Assert.True(PhotonNetwork.connected);
            // Within the next 8 s the client disconnects with no input.
            Wait(8);
            Assert.False(PhotonNetwork.connected);
            // After this game there are five online games, one of them won, and the review prompt
            // is stamped at game 5.
            Assert.Equal(new[] { 5, 1, 5 }, new[] { PlayerPrefs.GetInt("onlineGames"), PlayerPrefs.GetInt("onlineGamesWon"), PlayerPrefs.GetInt("lastReviewPrompt") });
            Assert.Empty(errors);
        }

        // The search: same dice count, rules and room ("pub" or the secret word in lower case), else a new room.
        [Theory]
        [InlineData(null, true, 0, "pub", true)]
        [InlineData("Sesame12", true, 0, "sesame12", true)]
        [InlineData("Sesame12", true, 0, "pub", false)]
        [InlineData(null, false, 0, "pub", false)]
        [InlineData(null, true, 1, "pub", false)]
        public void Room_search_joins_only_a_room_with_the_same_dice_rules_and_name(string word, bool five, int rules, string room, bool joins)
        {
            Boot();
            // The remote player opens a four-seat room whose lobby properties are dice count,
            // rules and room name. The secret word matches only in lower case. A word against
            // "pub", six dice, or rules 1 against EU's 0 all fail, and this client opens its own
            // room instead.
            PhotonNetwork.StandInAddRemotePlayer("Fay", Props(), new RoomOptions { MaxPlayers = 4, CustomRoomPropertiesForLobby = new[] { "isFiveDiceGame", "rules", "room" },
                CustomRoomProperties = new Hashtable { { "isFiveDiceGame", five }, { "rules", rules }, { "room", room } } });
            GoOnline(word);
            // If joined, there are two players, the remote player stays master and the lobby has
            // enough players; otherwise this client is alone, master, in the plain lobby.
            Assert.Equal(joins ? 2 : 1, PhotonNetwork.playerList.Length);
            Assert.Equal(!joins, PhotonNetwork.isMasterClient);
            Assert.Equal(joins ? YatzyGameState.NetworkLobbyEnoughPlayers : YatzyGameState.NetworkLobby, Game.gameState);
            Assert.Empty(errors);
        }

        // A private room waits for every vote (two or more players), or starts at four players.
        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void Private_room_starts_when_all_voted_or_at_four_players(int others)
        {
            Boot();
            GoOnline("Sesame12");
            var remotes = new List<PhotonPlayer>();
            PhotonView view;
            for (int i = 0; i < others; i++) remotes.Add(Join("Bob" + i, out view));
            // With one other player, the votes decide.
            if (others == 1)
            {
                Assert.Contains("VoteToStart [button]", Run("show"));
                // A private room has no 30 s start: after 31 s it still waits.
                Wait(31);
                Assert.Equal(YatzyGameState.NetworkLobbyEnoughPlayers, Game.gameState);
                Vote(remotes[0]);
                Wait(2);
                // The remote vote alone is not enough, but that player's row shows its start
                // label.
                Assert.Equal(YatzyGameState.NetworkLobbyEnoughPlayers, Game.gameState);
                Assert.True(Row(remotes[0].ID).startLabel.startLabelGo.activeSelf);
                // The local click sets this player's vote, so now every player has voted.
                Run("click VoteToStart");
                Assert.Equal(true, PhotonNetwork.player.CustomProperties["votestart"]);
            }
            // With three others the room fills at four and starts without any vote.
            WaitUntil(() => Game.gameState > YatzyGameState.NetworkLobbyEnoughPlayers, 2);
            Assert.Contains("RPCNotifyStartGame All", PhotonNetwork.StandInRPCLog);
            // Starting closes the room and hides the vote button and the searching label.
            Assert.False(PhotonNetwork.room.IsOpen);
            Assert.Equal(others + 1, Game.numberOfPlayers);
            Assert.False(Gui.voteToStart.activeSelf);
            Assert.False(Gui.searchingForPlayers.activeSelf);
            Assert.Empty(errors);
        }

        [Fact]
        public void Vote_button_hides_when_the_others_leave_and_the_lobby_falls_back()
        {
            Boot();
            GoOnline(null);
            PhotonView view;
            PhotonPlayer bob = Join("Bob", out view), carol = Join("Carol", out view);
            Assert.Contains("VoteToStart [button]", Run("show"));
            // Both others leave, and within 2 s the lobby drops back to waiting for players and
            // hides the vote button.
            PhotonNetwork.StandInRemoveRemotePlayer(carol);
            PhotonNetwork.StandInRemoveRemotePlayer(bob);
            Wait(2);
            Assert.Equal(YatzyGameState.NetworkLobby, Game.gameState);
            Assert.DoesNotContain("VoteToStart", Run("show"));
            Assert.Empty(errors);
        }

        [Fact]
        public void Leaving_the_room_for_the_master_server_starts_no_new_room_search()
        {
            Boot();
            GoOnline(null);
            // Leaving the room keeps the connection, and after three frames no new room has been
            // joined or created.
            PhotonNetwork.LeaveRoom();
            Frames(3);
            Assert.True(PhotonNetwork.connected);
            Assert.Null(PhotonNetwork.room);
        }

        [Fact]
        public void Command_queue_orders_by_frame_sender_message_retries_postponed_drops_failing()
        {
            var queue = new GameObject("queue").AddComponent<PhotonCommandQueue>();
            var ran = new List<string>();
            int tries = 0;
            // Wraps each command so that every run is recorded by name before its result is
            // returned.
            Action<string, int, int, int, Func<bool>> add = (name, frame, sender, id, command) => queue.AddCommand(new PhotonYatzyPlayer.NetworkCommandObject
            { name = name, frame = frame, senderId = sender, messageId = id, networkCommand = () => { ran.Add(name); return command(); } });
            // Trace, ordered by frame, then sender, then message id. "fails" (frame 4, sender 0)
            // runs first, throws and is dropped. "a" (sender 1, id 3) comes before "b" (id 7),
            // returns false twice and is retried until its third run. Then "b", then "late" at
            // frame 5: six runs over seven ticks, and no exception leaves TickCommand.
            add("late", 5, 0, 0, () => true);
            add("b", 4, 1, 7, () => true);
            add("a", 4, 1, 3, () => ++tries >= 3);
            add("fails", 4, 0, 9, () => { throw new InvalidOperationException("boom"); });
            for (int i = 0; i < 7; i++) queue.TickCommand();
            Assert.Equal(new[] { "fails", "a", "a", "a", "b", "late" }, ran);
        }

        [Fact]
        public void Public_room_starts_after_30_s_timeout_forces_a_move_remote_moves_go_through_master()
        {
            Boot();
            GoOnline(null);
            PhotonView bobView;
            PhotonPlayer bob = Join("Bob", out bobView);
            // At 29 s the game has not started, and it must start within the next 5 s.
            Wait(29);
            Assert.Equal(YatzyGameState.NetworkLobbyEnoughPlayers, Game.gameState);
            WaitUntil(() => Game.gameState == YatzyGameState.PlayerSelection, 5);

            // 20 s on the clock (and 1.5 s more), then the master plays the seat: the AI's row and a Zzzz.
            PlayerListObject mine = Row(PhotonNetwork.player.ID);
            Assert.True(mine.countDownTimer.image.enabled);
            // After 20 s it is still seat 0's turn; by 22 s the master has played it, leaving 14
            // of 15 rows open and Zzzz on its chat.
            Wait(20);
            Assert.Equal(0, Game.currentPlayerTurn);
            Wait(2);
            Assert.Equal(1, Game.currentPlayerTurn);
            Assert.Equal(14, Enumerable.Range(0, 20).Count(r => Game.IsValidChoice(0, (YatzyPadRows)r)));
            Assert.Equal("Zzzz ...", mine.chatText.text);

            // Bob's throw reaches the master, is played and sent on; his row waits in the queue until the dice stop.
            PhotonNetwork.StandInRemoteRPC(bobView, bob, "RpcRollDice", new[] { 6, 6, 6, 6, 6 }, 1, new bool[5], 0, 1, 0);
            PhotonNetwork.StandInRemoteRPC(bobView, bob, "PRCPlayerAction", (int)YatzyPadRows.PAD_YATZY, 1, 0, false, 1, 1);
            Frames(2);
            // Two frames on, the master is rolling those dice and has passed the throw to Others,
            // while the row choice waits.
            Assert.Equal(YatzyGameState.DiceAreRolling, Game.gameState);
            Assert.Equal("RpcRollDice Others", PhotonNetwork.StandInRPCLog.Last());
            // Once the dice stop, the queued row runs: round 1, 50 in seat 1's Yatzy row, and the
            // action forwarded to Others.
            WaitUntil(() => Game.round == 1, 5);
            Assert.Equal(50, Gui.scoreTable.GetScore(1, YatzyPadRows.PAD_YATZY));
            Assert.Equal("PRCPlayerAction Others", PhotonNetwork.StandInRPCLog.Last(s => s.StartsWith("PRC")));
            Assert.Empty(errors);
        }

        [Fact]
        public void Chat_messages_show_on_the_senders_row_in_the_current_language()
        {
            Boot();
            // Swedish is chosen before going online, and both the local and the remote chat texts
            // follow it.
            Run("select Language 1");
            GoOnline(null);
            PhotonView bobView;
            PhotonPlayer bob = Join("Bob", out bobView);
            Run("click ChatButton");
            Run("click ChatWellPlayed");
            Assert.Equal("Snyggt!", Row(PhotonNetwork.player.ID).chatText.text);
            // The RPC names the Thanks message and the sender's own id, so the text lands on his
            // row.
            PhotonNetwork.StandInRemoteRPC(bobView, bob, "RPCSendChatMessage", (int)ChatMessage.Thanks, bob.ID);
            Assert.Equal("Tack!", Row(bob.ID).chatText.text);
            Assert.True(Row(bob.ID).chatBubble.gameObject.activeSelf);
            // The bubble closes by 3.5 s.
            Wait(3.5f);
            Assert.False(Row(bob.ID).chatBubble.gameObject.activeSelf);
            Assert.Empty(errors);
        }

        [Fact]
        public void A_leaving_seat_is_played_by_the_masters_AI_a_lost_connection_turns_the_game_local()
        {
            Boot();
            GoOnline("Sesame12");
            PhotonView bobView;
            PhotonPlayer bob = Join("Bob", out bobView);
            Vote(bob);
            Run("click VoteToStart");
            WaitUntil(() => Game.gameState == YatzyGameState.PlayerSelection, 5);

            // The remote player leaves after the start; his seat stays, still marked as a network
            // player but with no client behind it.
            PhotonNetwork.StandInRemoveRemotePlayer(bob);
            Frames(1);
            Assert.Equal(2, Gui.players.Count);
            Assert.True(Gui.players[1].isNetworkPlayer && Gui.players[1].networkPlayer == null);
            ClickOpenRow();
            // Three seconds after this client's row, no die has been thrown for the empty seat;
            // within 30 it has been played and has one row used.
            Wait(3);
            Assert.Equal(0, Game.diceThrown);
            WaitUntil(() => Game.round == 1 && Game.gameState == YatzyGameState.PlayerSelection, 30);
            Assert.Equal(14, Enumerable.Range(0, 20).Count(r => Game.IsValidChoice(1, (YatzyPadRows)r)));

            // Losing the connection turns the game local: the empty seat becomes an AI, this seat
            // stays local, and the wifiProblems notice shows for about 3 s, after which play goes
            // on to round 2.
            PhotonNetwork.StandInDropConnection();
            Frames(1);
            Assert.False(Game.IsNetworkGame());
            Assert.True(Gui.players[1].isAI && !Gui.players[1].isNetworkPlayer);
            Assert.True(Gui.players[0].isLocalPlayer && !Gui.players[0].isAI);
            Assert.True(Gui.wifiProblems.activeSelf);
            Wait(3.1f);
            Assert.False(Gui.wifiProblems.activeSelf);
            ClickOpenRow();
            WaitUntil(() => Game.round == 2 && Game.gameState == YatzyGameState.PlayerSelection, 15);
            Assert.Empty(errors);
        }

        [Fact]
        public void Review_after_5_online_games_later_asks_10_games_on_never_stops_now_opens_the_store()
        {
            BootLogged();
            // A same-device game is enough to bring up the game screen that holds the review
            // panel.
            Run("click NewGame");
            Run("click SameDevice");
            Run("click Start");
            WaitUntil(() => Gui != null, 10);
            YatzyStat stat = YatzyStat.GetInstance();
            GameObject panel = Gui.showAppReview.gameObject;
            // The prompt starts at 5 online games.
            stat.onlineGames = 4;
            Assert.False(stat.ShowReviewGame());
            stat.onlineGames = 5;
            Assert.True(stat.ShowReviewGame());

            // After a prompt at 5, RateLater closes the panel and marks later; the prompt returns
            // at 15, ten games on, but not at 14.
            stat.lastReviewPrompt = 5;
            panel.SetActive(true);
            Run("click RateLater");
            Assert.False(panel.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("reviewLater"));
            stat.onlineGames = 14;
            Assert.False(stat.ShowReviewGame());
            stat.onlineGames = 15;
            Assert.True(stat.ShowReviewGame());

            panel.SetActive(true);
            // RateNever marks never, and even 100 games bring no prompt.
            Run("click RateNever");
            Assert.Equal(1, PlayerPrefs.GetInt("reviewNever"));
            stat.onlineGames = 100;
            Assert.False(stat.ShowReviewGame());

            panel.SetActive(true);
            // RateNow logs an open-URL request for the store page and closes the panel.
            Run("click RateNow");
            Assert.Contains("[device] open URL market://details?id=com.lanrivo.yatzy", logs);
            Assert.False(panel.activeSelf);
            Assert.Empty(errors);
        }
    }
}
