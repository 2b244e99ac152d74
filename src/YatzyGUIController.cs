/*
 * Drives the table-side view of a Yatzy match: it spawns the dice, builds the player list,
 * animates rolls and turns score-table clicks into game actions. It also runs end-of-game
 * reporting and the Photon lobby flow. The YatzyGame model calls back into it through listeners
 * registered in Start, and it calls the model's Begin/Do methods when dice or rows are chosen. A
 * roll runs StartRollDice or StartRollDiceHotseat, then game.BeginRollDice, the RollDice listener
 * that places and animates the dice, and finally game.DiceFinishRolling when the animation ends.
 * Each frame, Update recomputes the play field on screen resize, then runs lobby auto-start,
 * master-side timeout moves and the current player's state update. The players list is shared by
 * all of these, and its order must match the score table's column order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon;
using ExitGames.Client.Photon;
using Firebase.Analytics;

public class YatzyGUIController : MonoBehaviour {
	public Photon.PhotonYatzyLobbyManager networkManager;
	public YatzyGame game;
	public AnimatedButtonDisable throwButtonDisable;
	public TweenSpriteEnable throwButtonT;
	/// <summary>
	/// Play-field rectangle on the ground plane, stored as (x, z) pairs; ComputeVisualBounds
	/// rewrites both x values from the camera and UI layout.
	/// </summary>
	public Vector2 boundsFrom;
	public Vector2 boundsTo;
	/// <summary>
	/// Rectangle, in the same (x, z) space, covered by the player list UI; dice destinations inside
	/// it are rejected.
	/// </summary>
	public Vector2 excludedBoundsFrom;
	public Vector2 excludedBoundsTo;
	public float cubeHeight = 0.1f;
	public float diceRollTime = 0.5f;
	public Sprite defaultAvatarSprite;
	private AudioManager audioManager;

	public List<DiceVisual> dice;
	public YatzyScoreTable scoreTable;
	public List<YatzyPlayer> players;
	public GameObject dicePrefab;
	public GameOverPanel gameOverPanel;
	public GameOverPanel gameOverMultiWinnersPanel;
	public bool debugPlayField;
	public bool visualizePlayField;
	public RectTransform rightMarginTransform;
	public GameObject searchingForPlayers;
	public GameObject voteToStart;
	public PlayerList playerList;
	public RectTransform showAppReview;
	Camera camera;
	public bool plannedRateApp = false;
	GUIAdController adController;
	public GameObject wifiProblems;

	public float rightMargin = 0.1f;
	bool wasOnlineGame;
	YatzyAchievements yatzyAchievements;
	bool isGameInitialized;

	public int timePerTurn = 20;
	ChatPanel _chatPanel;

	/// <summary>
	/// Time.time of the last player removal or disconnection; CheckForServerMove holds off forced
	/// moves for a few seconds after it.
	/// </summary>
	public float lastPlayerDestroyedTime = 0;
	/// <summary>
	/// Time.time after which the master client may play the current turn for a network player; set
	/// when a network turn starts and pushed forward after each forced move.
	/// </summary>
	float playerTimeout;
	/// <summary>
	/// Extra seconds of slack: added to turn timeouts, used as the minimum lobby dwell before a
	/// vote start, and used as the delay for the new-game sound.
	/// </summary>
	private const float timeEpsilon = 1.5f;

	/// <summary>
	/// When set, FindDiceDestination puts each die at a weighted random x in fixedXMinMax and a y
	/// taken from fixedY or fixedY5Dice by die index, instead of searching the play field.
	/// </summary>
	public bool fixedDicePosition;
	public float[] fixedXMinMax;
	public float[] fixedY;
	public float[] fixedY5Dice;
	/// <summary>
	/// Screen size at the last bounds computation; a change triggers ComputeVisualBounds and,
	/// during a throw, RepositionDice.
	/// </summary>
	Vector2 lastScreenSize;
	PhotonCommandQueue commandQueue;

	public YatzyGameState __State;
	public bool __MasterClient;
	public int __PlayerCount;
	public int __StartVotesCount;

	/// <summary>
	/// Starts with an empty handler, so it can be raised without a null check even when nobody has
	/// subscribed.
	/// </summary>
	public event System.Action<List<int>> StartVotesChanged=a=>{};

	/// <summary>
	/// Collects the Photon IDs of room members whose "votestart" custom property equals true;
	/// members without the key count as not voted.
	/// </summary>
	public List<int> GetStartVotes()
	{
		List<int> startVotes = new List<int>();
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			if (p==null)
			{
				continue;
			}

			if (p.CustomProperties.ContainsKey("votestart") && p.CustomProperties["votestart"].Equals(true))
			{
				startVotes.Add(p.ID);
			}
		}

		return startVotes;
	}

	public void ReceivedUpdateVotes()
	{
		// Listeners get the fresh vote list first, and the local vote button is then refreshed to
		// match.
		StartVotesChanged(GetStartVotes());
		UpdateVoteToStartButton();
	}

	void UpdateVoteToStartButton()
	{
		Debug.Log("Vote start was "+PhotonNetwork.player.CustomProperties["votestart"]);

		// The button shows only when more than one player is present, the lobby has enough
		// players, and the local player has not voted yet.
		bool show = (players.Count > 1) && (PhotonNetwork.player.CustomProperties["votestart"].Equals(false)) && (game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers);

		voteToStart.SetActive(show);
	}

	public void ForceRefreshPlayers()
	{
		List<int> startVotes = new List<int>();
		// Walks backwards because DestroyNetworkPlayer can remove entries from the players list
		// while in the lobby.
		for (int i = players.Count-1; i >= 0; i--) {
			if (players[i].networkPlayer == null)
			{
				DestroyNetworkPlayer(i);
			}
			else
			{
				startVotes.Add(players[i].networkPlayer.NetworkPlayerID());
			}
		}

		UpdateVoteToStartButton();
	}

	public void MasterSetVoteToStart(int playerid)
	{
	}

	void InvokeStartNetworkGame()
	{
		// IsVisible serves as a one-shot latch: after the first call closes and hides the room,
		// later calls from Update do nothing, so the start notice goes out once.
		if (PhotonNetwork.room.IsVisible)
		{
			PhotonNetwork.room.IsOpen = false;
			PhotonNetwork.room.IsVisible = false;
			game.stateChangeTime = Time.time;
			// Reports the current player count to the network player, which RestartNetworkGame
			// later compares with the number it receives.
			GetNetworkPlayer().NotifyStartGame(players.Count);
		}
	}

	/// <summary>
	/// Returns the first local network player, or null in a hotseat game or before the local
	/// network player has joined.
	/// </summary>
	PhotonYatzyPlayer GetNetworkPlayer()
	{
		foreach (YatzyPlayer p in players)
		{
			if (p.isLocalPlayer && p.isNetworkPlayer)
			{
				return p.networkPlayer;
			}
		}
		return null;
	}

	public void VoteToStart()
	{
		voteToStart.SetActive( false );

		// Photon applies newProps only if the server still holds the expected old value, so the
		// vote moves from false to true at most once.
		ExitGames.Client.Photon.Hashtable newProps = new ExitGames.Client.Photon.Hashtable() {{"votestart", true}};
		ExitGames.Client.Photon.Hashtable oldProps = new ExitGames.Client.Photon.Hashtable() {{"votestart", false}};
		PhotonNetwork.player.SetCustomProperties(newProps, oldProps);
	}

	/// <summary>
	/// Config is reloaded before the rating check, so it happens even when a pending review prompt
	/// blocks the restart.
	/// </summary>
	public void RestartGame()
	{
    YatzyGameConfig cfg = YatzyGameConfig.LazyInstantiate ();
    cfg.LoadConfig();

		// A review prompt scheduled by ShowGameOver blocks restarts until ShowRateApp has run.
		if (plannedRateApp)
			return;
		// If either game-over panel timed out, the player goes to the main menu behind an ad
		// instead of restarting.
		if (gameOverMultiWinnersPanel.timeOut || gameOverPanel.timeOut)
		{
      if (PhotonNetwork.connected)
      {
        PhotonNetwork.Disconnect();
      }
      cfg.LoadConfig();
      adController.StartShowAdd("MainMenu");
		}
		else
		{
			// Both branches reload the game scene; the first one also leaves the Photon room
			// before doing so.
			if (PhotonNetwork.connected) {
				PhotonNetwork.Disconnect();
        cfg.LoadConfig();
	      YatzySceneLoader sceneLoader  = FindObjectOfType<YatzySceneLoader> ();
	      sceneLoader.LoadScene("YatzyGame");
			}
			else
			{
        cfg.LoadConfig();
	      YatzySceneLoader sceneLoader  = FindObjectOfType<YatzySceneLoader> ();
	      sceneLoader.LoadScene("YatzyGame");
			}

		}
	}

	void DoNetworkRestartGame()
	{
		gameOverPanel.HideGameOverPanel();
		if (PhotonNetwork.connected) {
			PhotonNetwork.Disconnect();
		}

		YatzyGameConfig cfg = YatzyGameConfig.LazyInstantiate ();
    cfg.LoadConfig();
		YatzySceneLoader sceneLoader  = FindObjectOfType<YatzySceneLoader> ();
		sceneLoader.LoadScene("YatzyGame");
	}

	public void RestartNetworkGame(int numberOfPlayers)
	{
		// Keeps the index of the last local network player found; if none is found, index 0 is
		// used.
		int localPlayerIndex = 0;
		for (int i=0; i<players.Count; i++)
		{
			YatzyPlayer p = players[i];
			if (p.isLocalPlayer && p.isNetworkPlayer)
			{
				localPlayerIndex = i;
			}
		}

		scoreTable.DisableHighlightExceptPlayer(localPlayerIndex);

    // Firebase events accept a limited number of parameters, so only these five are sent; Unity
    // Analytics receives the same keys.
    FirebaseAnalytics.LogEvent("game_start", new[] {                                                                       // 6 pcs max
      new Parameter("type", game.GetConfig().privateRoom ? "online-friends" : "online-random"),
      new Parameter("players", numberOfPlayers),
      new Parameter("ai", 0),
      new Parameter("rules", game.rules == YatzyGameRules.EU ? "EU" : "US"),
      new Parameter("dice", game.NumberOfDice())
    });

    UnityEngine.Analytics.Analytics.CustomEvent("game-start", new Dictionary<string, object>
    {
      { "type",  game.GetConfig().privateRoom ? "online-friends" : "online-random" },
      { "players", numberOfPlayers },
      { "ai", 0 },
      { "rules", game.rules == YatzyGameRules.EU ? "EU" : "US" },
      { "dice", game.NumberOfDice() }
    });

		// Indices are renumbered from list order, so they line up with score-table columns before
		// the count check.
		for (int i=0; i<players.Count; i++)
		{
			players[i].playerIndex = i;
		}

		// The local seat list disagrees with the announced player count, so the client leaves the
		// room and reloads the scene rather than start with mismatched seats.
		if (players.Count != numberOfPlayers)
		{
      if (PhotonNetwork.connected)
      {
        PhotonNetwork.Disconnect();
      }
	    YatzyGameConfig cfg = YatzyGameConfig.LazyInstantiate ();
	    cfg.LoadConfig();
	    YatzySceneLoader sceneLoader  = FindObjectOfType<YatzySceneLoader> ();
			sceneLoader.LoadScene("YatzyGame");
			return;
		}

		game.SetNumberOfNetworkPlayers(numberOfPlayers);
		voteToStart.SetActive(false);
		searchingForPlayers.SetActive(false);
		gameOverMultiWinnersPanel.HideGameOverPanel();
		gameOverPanel.HideGameOverPanel();
		game.DoBeginNewNetworkGame();
	}


	public List<DiceVisual> GetDice()
	{
		return dice;
	}

	public void Menu()
	{
		if (plannedRateApp)
			return;

		// After a finished game the ad controller shows an ad on the way to the menu; in any other
		// state, or without an ad controller, the menu scene is pushed directly.
		if (game.gameState == YatzyGameState.GameOver && adController != null)
		{
			adController.StartShowAdd("MainMenu");
		}
		else
		{
		  GotoMainMenu();
		}
	}

  private void GotoMainMenu()
  {
    YatzySceneLoader sl  = FindObjectOfType<YatzySceneLoader> ();
    sl.PushScene("MainMenu");
  }

	/// <summary>
	/// Builds a YatzyPlayer component on a new GameObject for a Photon participant, inserts it and
	/// re-sorts the seats by network ID. For example, players joining with IDs 3, 1, 2 end up in
	/// the order 1, 2, 3 with playerIndex 0, 1, 2.
	/// </summary>
	public YatzyPlayer CreatePlayerForNetwork(PhotonYatzyPlayer networkplayer, bool localPlayer, string playerName,string userid)
	{
		if (players == null)
		{
			players = new List<YatzyPlayer>();
		}
		GameObject playerObject = new GameObject("YatzyPlayer");
		YatzyPlayer playerComponent = playerObject.AddComponent<YatzyPlayer>();
		playerComponent.isAI = false;
		playerComponent.isLocalPlayer = localPlayer;
		playerComponent.isNetworkPlayer = true;
		playerComponent.networkPlayer = networkplayer;
		playerComponent.playerId = new PlayerID(networkplayer.NetworkPlayerID());
		playerComponent.name = playerName;
		playerComponent.avatar = null;
		playerComponent.userid = userid;
		// Resets the lobby timer, so a new arrival restarts both the vote dwell and the 30-second
		// auto-start countdown.
		game.stateChangeTime = Time.time;

		// Walks backwards, so removing at i shifts no entry that is still to be checked.
		for (int i=players.Count-1;i>=0;i--)
		{
			if (players[i] == null)
			{
				players.RemoveAt(i);
			}
		}
		players.Add(playerComponent);

		// sort list of players with playerid 0 as the first and playerid 3 as the last
		players = players.OrderBy( p =>
			{
				if (p!=null && p.networkPlayer!=null && p.networkPlayer.photonView!=null)
				{
					return p.networkPlayer.NetworkPlayerID();
				}
				else
				{
					Debug.LogError("Error, We receive null ref on sorting");
					// An entry without a usable network view sorts after all real IDs, so it
					// cannot take a lower seat.
					return 20;
				}
			}
		).ToList();
		// playerIndex has to follow the new order, because score columns and turns are addressed
		// by list position.
		for (int i=0;i<players.Count;i++)
		{
			players[i].playerIndex = i;
		}
		UpdateVoteToStartButton();

		return playerComponent;
	}

	/// <summary>
	/// Returns false for an index out of range or a seat with no network player; otherwise it
	/// removes or detaches that seat as described below.
	/// </summary>
	public bool DestroyNetworkPlayer(int index)
	{
		if (index >= 0 && index < players.Count)
		{
			PhotonYatzyPlayer p = players[index].networkPlayer;
			if (p != null)
			{
				DestroyNetworkPlayer(p);
				return true;
			}
		}
		return false;
	}

	public void DestroyNetworkPlayer(PhotonYatzyPlayer photonYatzyPlayer)
	{
		// In the lobby, the leaving player's seat is destroyed and removed, and stale null entries
		// are cleared on the same pass.
		if (game.gameState == YatzyGameState.NetworkLobby || game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers)
		{
			for (int i=players.Count-1; i>=0; i--) {
				if (players[i] == null)
				{
					players.RemoveAt(i);
				}
				else if (players[i].networkPlayer == photonYatzyPlayer)
				{
					GameObject playerObject = players[i].gameObject;
					Destroy(players[i]);
					Destroy(playerObject);
					players.RemoveAt(i);
				}
			}
		}
		else
		{
			// During a game, the seat stays so indices still match the score table; only its
			// network link is cleared.
			for (int i=players.Count-1; i>=0; i--)
			{
				if (players[i].networkPlayer == photonYatzyPlayer)
				{
					players[i].networkPlayer = null;
				}
			}
		}
		// Starts the leave grace period checked by CheckForServerMove.
		lastPlayerDestroyedTime = Time.time;
	}

	void DiceClicked(DiceVisual dv)
	{
		bool[] selected = GetSelectedState();
		// Forwards the full held/free array for every die to whoever holds the turn, not just the
		// die that was clicked.
		players[game.currentPlayerTurn].OnDiceSelectionChanged(selected);
	}

	public bool[] GetSelectedState()
	{
		bool[] selected = new bool[dice.Count];
		for (int i = 0; i < selected.Length; i++)
		{
			selected[i] = dice[i].Selected;
		}
		return selected;
	}

	/// <summary>
	/// Returns the first seat marked local; in hotseat games several seats can be local, and only
	/// the first is returned.
	/// </summary>
	public YatzyPlayer GetLocalPlayer()
	{
		foreach (YatzyPlayer p in players)
		{
			if (p.isLocalPlayer)
			{
				return p;
			}
		}
		return null;
	}

	// Use this for initialization
	void Awake ()
	{
		// On phones that match this aspect check, the x range for fixed dice positions is
		// replaced.
		if (YatzySceneLoader.IsPhoneAspectOneTwo())
		{
			fixedXMinMax=new []{0.316f,0.488f};
		}

		_chatPanel = FindObjectOfType<ChatPanel>();
		yatzyAchievements = FindObjectOfType<YatzyAchievements>();
		adController = FindObjectOfType<GUIAdController>();
		camera = Camera.main;
		audioManager = FindObjectOfType<AudioManager>();
		// Both result panels and the vote button start hidden; ShowGameOver and
		// UpdateVoteToStartButton reveal them later.
		gameOverPanel.HideGameOverPanel();
		gameOverMultiWinnersPanel.HideGameOverPanel();
		voteToStart.SetActive( false );

		if (game == null)
		{
			game = FindObjectOfType<YatzyGame>();
		}
		if (scoreTable == null)
		{
			scoreTable = FindObjectOfType<YatzyScoreTable>();
		}
		if (showAppReview != null)
		{
			showAppReview.gameObject.SetActive(false);
		}
		if (players==null )
		{
			players = new List<YatzyPlayer>();
		}
	}

	void Start ()
	{
		scoreTable.Initialize();
		throwButtonT.SetEnabled(false, true);
		// Creates one die per configured die count at a far-away position, so none are visible
		// until the first roll places them.
		for (int i = 0; i < game.NumberOfDice(); i++) {
			Vector3 p = Vector3.one * 999;
			GameObject d = Instantiate(dicePrefab, p, Quaternion.identity) as GameObject;
			d.name = "Dice " + i;
			DiceVisual dv = d.GetComponentInChildren<DiceVisual>();
			dice.Add(dv);
			// Each die reports clicks here; the selection is then passed on to the current player.
			dv.diceClicked += DiceClicked;
		}

		wasOnlineGame = game.IsNetworkGame();

		if (game.IsNetworkGame())
		{
        // Network turns last 60 seconds in private rooms and 20 seconds in public ones.
        timePerTurn = game.GetConfig().privateRoom ? 60 : 20;
        commandQueue = PhotonYatzyPlayer.FindCommandQueue();
        searchingForPlayers.SetActive(true);
        // In a network game seats are added later by CreatePlayerForNetwork as Photon players
        // join; in a hotseat game all seats are built here from the config.
        networkManager.enabled = true;
		}
		else
		{
			searchingForPlayers.SetActive(false);
			networkManager.enabled = false;
			YatzyGameConfig config = game.GetConfig();
			for (int i=0;i<game.numberOfPlayers;i++)
			{
				GameObject playerObject = new GameObject("Player " + (i+1));
				playerObject.transform.parent = transform;

				YatzyPlayer playerComponent;
				// A seat is an AI unless its configured type is Local.
				bool localPlayer = game.GetPlayerTypes()[i]==YatzyPlayerType.Local;
				if (localPlayer || game.IsNetworkGame())
				{
					playerComponent = playerObject.AddComponent<YatzyPlayer>();
				}
				else
				{
					playerComponent = playerObject.AddComponent<YatzyPlayer>();
					playerComponent.isAI = true;
				}
				playerComponent.playerId = new PlayerID(i);
				playerComponent.name = config.playerNames[i];
				// Uses the configured avatar when one exists for this index, and the default
				// sprite otherwise.
				if (config.playerSprites != null && config.playerSprites.Length >i)
				{
					playerComponent.avatar = config.playerSprites[i];
				}
				else
				{
					playerComponent.avatar = defaultAvatarSprite;
				}

				if (!game.IsNetworkGame())
				{
					playerComponent.isLocalPlayer = localPlayer;
				}

				playerComponent.playerIndex = i;
				players.Add(playerComponent);
			}
		}

		// These registrations connect the model's state, selection, action and roll events to the
		// handlers below.
		game.AddGameStateListener(OnGameStateChanged);
		game.AddLateGameStateListener(OnLateGameStateChanged);
		game.AddGameSelectionEventListener(OnPlayerSelection);
		game.AddPlayerActionListener(OnPlayerAction);
		game.AddRollDiceListener(RollDice);
	}

	void OnGameStateChanged(YatzyGame game)
	{
		if (game.gameState == YatzyGameState.NetworkLobby)
		{
			voteToStart.SetActive(false);
		}
	}

	void OnLateGameStateChanged(YatzyGame yatzyGame)
	{
		if (yatzyGame.gameState == YatzyGameState.BeginGame)
		{
			// The new-game sound is delayed by timeEpsilon, while the table reset runs at once.
			Invoke("PlayNewGame", timeEpsilon);
			OnBeginNewGame(yatzyGame);
		}
		else if (yatzyGame.gameState == YatzyGameState.InitPlayerTurn)
		{
			OnInitTurn(yatzyGame);
		}
		else if (yatzyGame.gameState == YatzyGameState.GameOver)
		{
			OnGameOver(yatzyGame);
		}
	}

	void PlayNewGame()
	{
		audioManager.newGame.Play();
	}

	void OnGameOver(YatzyGame yatzyGame)
	{
		// The one-second delay leaves room for the last scoring sound and dice reset before the
		// results panel opens.
		float delay = 1.0f;
		Invoke("ShowGameOver", delay);
	}

	public void InitTurn()
	{
		game.StartTurn();
	}

	public void ScoreReported(bool success)
	{
		if (success)
		{
			Debug.Log("Score reported successfully");
		}
		else
		{
			Debug.LogError("Error while score reports");
		}
	}

	/// <summary>
	/// Ranks the players by total score, works out ties for first place, reports achievements and
	/// scores, shows the result panel and updates the stored win statistics.
	/// </summary>
	void ShowGameOver()
	{
		List<ScoreTuple> list = new List<ScoreTuple>();
		for (int i=0; i<players.Count; i++)
		{
			PlayerListObject avatarListItem = playerList.GetPlayerListObject(players[i].playerId);
			Sprite avatarSprite = avatarListItem.playerSprite.sprite;

			list.Add(new ScoreTuple(avatarSprite, players[i].name, scoreTable.GetTotalScore(i), i, i, players[i].isLocalPlayer));
		}

		// Sorts in descending order of score.
		list.Sort(delegate(ScoreTuple x, ScoreTuple y)
		{
		return y.score - x.score;
		});

		Sprite[] spriteArray = new Sprite[list.Count];
		string[] nameArray = new string[list.Count];
		int[] scoreArray = new int[list.Count];
		// Counts players tied with the top score. For scores 200, 200, 150: at i=1 the score
		// equals the previous one and i equals numWinners, so the count becomes 2; at i=2, 150
		// differs, so it stays 2.
		int numWinners = 1;
		for (int i=0;i<list.Count;i++)
		{
			spriteArray[i] = list[i].sprite;
			nameArray[i] = list[i].name;
			scoreArray[i] = list[i].score;

			if (i > 0 && i == numWinners && scoreArray[i] == scoreArray[i-1])
			{
				numWinners++;
			}
		}

		int numberOfAI = 0;
		foreach (YatzyPlayer p in players)
		{
			if (p.isAI)
			{
				numberOfAI ++;
			}
		}

		// Each achievement below requires a single winner who is the local player, except the
		// high-score ones, which look at the best total among local players.
		bool gameWonAgainstThree = !wasOnlineGame && players.Count==4 && numberOfAI==3 && list[0].localPlayer && numWinners == 1;
		// Close and big wins compare first place with second: a margin under 10 counts as close, a
		// margin over 100 as big.
		bool gameWonClose = numWinners == 1 && list[0].localPlayer && players.Count > 1 && list[0].score - list[1].score < 10 ;
		bool gameWonBig = numWinners == 1 && list[0].localPlayer && players.Count > 1 && list[0].score - list[1].score > 100 ;
		bool gameAllChecked = numWinners == 1 && list[0].localPlayer && players.Count > 1 && !(game.CalculateCrossedFields(scoreTable.scoreColumns[list[0].playerId]) <5);
		int totalBonus = 0;
		for (int i=1; i < list.Count; i++)
			totalBonus += scoreTable.GetBonusScore(list[i].playerId);
		bool gameAllBonus = numWinners == 1 && list[0].localPlayer && players.Count > 1 && scoreTable.GetBonusScore(list[0].playerId) == 0 && totalBonus> 0 ;

		int highest = 0;
		for (int i=0; i<list.Count; i++)
		{
			if (list[i].localPlayer)
			{
				highest = System.Math.Max(scoreTable.GetTotalScore(list[i].playerId), highest);
			}
		}
		// The score threshold depends on dice mode: 480 in the non-five-dice game and 370 in the
		// five-dice game.
		bool score480InNormalGame = !game.isFiveDiceGame && highest > 480;
		bool score370In5DiceGame = game.isFiveDiceGame && highest > 370;

		if (gameWonAgainstThree)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_WIN_AGAINST_THREE_AI");
		}
		if (gameWonClose)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_WIN_CLOSE");
		}
		if (gameWonBig)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_WIN_BIG");
		}
		if (gameAllChecked)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_WIN_ALL_CHECKED");
		}
		if (gameAllBonus)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_WIN_ALL_BONUS");
		}
		if (score480InNormalGame)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_SCORE_MORE_THAN_480");
		}
		if (score370In5DiceGame)
		{
			yatzyAchievements.Report("ACHIEVEMENT_ID_SCORE_370_IN_5_DICE_GAME");
		}

    int numAi = 0;
	  // AI count is reported only for hotseat games; online games send zero.
	  if (!wasOnlineGame)
	  {
		  numAi = game.GetNumberOfAI();
	  }

    FirebaseAnalytics.LogEvent("game_finish", new[] {                                                                       // 6 pcs max
      new Parameter("type", wasOnlineGame ? (game.GetConfig().privateRoom ? "online-friends" : "online-random") : "hotseat" ),
      new Parameter("players", game.numberOfPlayers),
      new Parameter("ai", numAi),
      new Parameter("rules", game.rules == YatzyGameRules.EU ? "EU" : "US"),
      new Parameter("dice", game.NumberOfDice())
    });

		// Hotseat results go to local high-score storage for human seats only; network results go
		// to the platform leaderboard chosen by dice mode and rules.
		if (!game.IsNetworkGame())
		{
			HighScoresStorage storage = new HighScoresStorage();

			for (int i=0; i<players.Count; i++)
			{
				if (players[i].isAI)
					continue;
				int score = scoreTable.GetTotalScore(i);
				storage.AddEntry( game.isFiveDiceGame, game.rules == YatzyGameRules.US, YatzyPlayerType.Local,players[i].name, score);
			}
		}
		else
		{
			string leaderboardID = string.Empty;
			if (game.isFiveDiceGame)
			{
				if (game.rules == YatzyGameRules.EU)
				{
					leaderboardID = "LEADERBOARD_ID_EU_HIGHSCORE";
				}
				else
				{
					leaderboardID = "LEADERBOARD_ID_US_HIGHSCORE";
				}
			}
			else
			{
				if (game.rules == YatzyGameRules.EU)
				{
					leaderboardID = "LEADERBOARD_ID_EU_YATZY_HIGHSCORE";
				}
				else
				{
					leaderboardID = "LEADERBOARD_ID_US_YATZY_HIGHSCORE";
				}
			}

			for (int i=0; i<players.Count; i++)
			{
				// Only local seats report, and only when the platform user is signed in;
				// ScoreReported just logs the outcome.
				if (players[i].isLocalPlayer && Social.localUser.authenticated)
				{
					int score = scoreTable.GetTotalScore(i);
					Social.ReportScore( score, leaderboardID, ScoreReported);
				}
			}
		}
		// Online result panels get a 10-second timeout, which RestartGame checks through the
		// panels' timeOut flags; hotseat panels get 0.
		int timeoutGameOver = 10;
		if (!game.IsNetworkGame())
		{
			timeoutGameOver = 0;
		}

		// A single winner uses the standard panel, and ties use the multi-winner panel.
		if (numWinners == 1)
		{
			gameOverPanel.ShowGameOverPanel(
			  spriteArray,
				nameArray,
				scoreArray,
				timeoutGameOver,
				list[0].playerColor,
				numWinners
				);
		}
		else
		{
			gameOverMultiWinnersPanel.ShowGameOverPanel(
				spriteArray,
				nameArray,
				scoreArray,
				timeoutGameOver,
				list[0].playerColor,
				numWinners
				);
		}

		bool localPlayerIsAtLeastOneWinner = false;
		for (int i = 0; i < numWinners; i++) {
			if (players[list[i].playerId].isLocalPlayer)
			{
				localPlayerIsAtLeastOneWinner = true;
			}
		}

		float maxScore = game.GetMaxScore();

		// Best score as a fraction of the game's maximum, which picks the crowd sound. For
		// example, 320 of 375 is about 0.85, so a local winner hears a crowdCat2 clip.
		float bestPlayerRelativeScore = list[0].score / maxScore;

		if (localPlayerIsAtLeastOneWinner && bestPlayerRelativeScore >= 0.50f)
		{
			if (bestPlayerRelativeScore >= 0.90f)
			{
				audioManager.crowdCat1[ Random.Range( 0, audioManager.crowdCat1.Length ) ].Play();
			}
			else if (bestPlayerRelativeScore >= 0.80f)
			{
				audioManager.crowdCat2[ Random.Range( 0, audioManager.crowdCat2.Length ) ].Play();
			}
			else
			{
				audioManager.crowdCat3[ Random.Range( 0, audioManager.crowdCat3.Length ) ].Play();
			}
		}
		else
		{
			if (Random.value < 0.5)
			{
				audioManager.win1.Play();
			}
			else
			{
				audioManager.win2.Play();
			}
		}

		YatzyStat ystat = YatzyStat.GetInstance();

		if (game.IsNetworkGame())
		{
			ystat.onlineGamesWon += localPlayerIsAtLeastOneWinner?1:0;
			ystat.onlineGames++;
		}
		else
		{
			ystat.hotseatGamesWon += localPlayerIsAtLeastOneWinner?1:0;
			ystat.hotseatGames++;
		}
		bool askForAppReview = false;
		// The review prompt is considered only after an online win; plannedRateApp blocks Menu and
		// RestartGame until ShowRateApp opens the prompt two seconds later.
		askForAppReview = game.IsNetworkGame() && localPlayerIsAtLeastOneWinner && ystat.ShowReviewGame();
		if (askForAppReview)
		{
			// Records the online game count at this prompt, and Save then writes it together with
			// the updated win counts.
			ystat.lastReviewPrompt = ystat.onlineGames;
			plannedRateApp = true;
			Invoke("ShowRateApp", 2.0f);
		}
		ystat.Save();
	}

	void ShowRateApp()
	{
		plannedRateApp = false;
		showAppReview.gameObject.SetActive(true);
	}

	void OnInitTurn(YatzyGame yatzyGame)
	{
		players[yatzyGame.currentPlayerTurn].StartNewTurn();
	}

	void OnBeginNewGame(YatzyGame yatzyGame)
	{
		scoreTable.ResetTable();
	}

	public bool IsNetworkGame()
	{
		return game.IsNetworkGame();
	}

	/// <summary>
	/// Ignored unless the game waits for a selection; the throw button is disabled at once so a
	/// second click cannot throw twice.
	/// </summary>
	public void ThrowClicked()
	{
		if (game.gameState != YatzyGameState.PlayerSelection)
		{
			return;
		}
		players[game.currentPlayerTurn].Throw();
		throwButtonT.SetEnabled(false, false);
	}

	public void PlayerActionClicked(YatzyPadRows row)
	{
		if (game.gameState != YatzyGameState.PlayerSelection)
		{
			return;
		}
		// Locks every die before scoring, so the dice cannot be changed while the action is
		// processed.
		foreach (DiceVisual d in dice)
		{
			d.locked = true;
		}
		throwButtonT.SetEnabled(false, false);
		players[game.currentPlayerTurn].DoPlayerAction(row);
	}

	/// <summary>
	/// Writes the chosen row into the current player's column, checks local-player achievements
	/// against the dice still on the table, then resets the dice and plays a scoring sound.
	/// </summary>
	void OnPlayerAction(YatzyGame yatzyGame, YatzyPadRows row, bool isLocalPlayer)
	{
		// The bonus is read before SetScore, so the sound logic can tell whether this action is
		// the one that earned the bonus.
		int bonusBefore = scoreTable.GetBonusScore(yatzyGame.currentPlayerTurn);
		int score = scoreTable.SetScore(yatzyGame.currentPlayerTurn, row, isLocalPlayer);
		if (isLocalPlayer)
		{
			bool retYatzy3 = score > 0 && (row == YatzyPadRows.PAD_YATZY);

			bool retYatzy4 = score > 0 && (row == YatzyPadRows.PAD_YATZY) && (dice[0].face == DiceValue.Six);

			// A scored Yatzy row on the first throw of the turn.
			bool retYatzy5 = score > 0 && (row == YatzyPadRows.PAD_YATZY) && (yatzyGame.diceThrown == 1);

			// True when all dice show the same face; with a single die it stays true.
			bool retYatzy1 = true;
			for (int i=1; i< dice.Count; i++)
			{
				retYatzy1 = retYatzy1 && dice[i-1].face == dice[i].face;
			}

			// Indexed by face value 1 to 6, with slot 0 unused.
			int[] valueCounts = new int[7];
			foreach (DiceVisual d in dice)
			{
				valueCounts[(int)d.face]++;
			}

			bool retYatzy2 = scoreTable.GetScore(game.currentPlayerTurn, YatzyPadRows.PAD_YATZY) == 0 && retYatzy1;
			bool retFullHouse = valueCounts[5] >= 2 && valueCounts[6] == 3;

			if (retYatzy3)
			{
				yatzyAchievements.Report("ACHIEVEMENT_ID_YATZY_THREE");
			}
			if (retYatzy4)
			{
				yatzyAchievements.Report("ACHIEVEMENT_ID_YATZY_FOUR");
			}
			if (retYatzy5)
			{
				yatzyAchievements.Report("ACHIEVEMENT_ID_YATZY_FIRST");
			}
			if (retYatzy2)
			{
				yatzyAchievements.Report("ACHIEVEMENT_ID_YATZY_TWO");
			}
			if (retFullHouse)
			{
				yatzyAchievements.Report("ACHIEVEMENT_ID_YATZY_ONE");
			}
		}

		foreach (DiceVisual d in dice)
		{
			d.Reset();
		}

		// Sounds are checked in priority order: a scored Yatzy row, then a newly earned bonus,
		// then the row's maximum possible score, then any other nonzero score.
		if (score > 0 && row == YatzyPadRows.PAD_YATZY)
			audioManager.yatzy.Play();
		else if (score > 0 && bonusBefore == 0 && scoreTable.GetBonusScore(yatzyGame.currentPlayerTurn) > 0)
			audioManager.bonus.Play();
		else if (score > 0 && score == yatzyGame.GetMaxInsertScoreAtRow((int)row))
			audioManager.max.Play();
		else if (score > 0)
			audioManager.cross.Play();
	}

	/// <summary>
	/// Fills in the score table's preview values for the current dice, and unlocks the dice and the
	/// throw button only for a local player with throws left.
	/// </summary>
	void OnPlayerSelection(YatzyGame yatzyGame, int playerIndex, bool isLocalPlayer)
	{
		scoreTable.ComputeVirtualScores(
			playerIndex,
			isLocalPlayer,
			game.diceThrown >= 3);

		foreach (DiceVisual d in dice)
		{
			d.locked = !isLocalPlayer;
		}
		bool allowMoreThrows = game.diceThrown < 3;
		if (isLocalPlayer && allowMoreThrows)
		{
			throwButtonT.SetEnabled(true, false);
			if (throwButtonDisable != null) {
				throwButtonDisable.SetInteractable(true);
			}
		}

		players[playerIndex].ReadyForPlayerSelection(allowMoreThrows);
		// A network turn's timer starts on the first throw. With the default 20 seconds, the
		// master may force a move 21.5 seconds later; in debug mode the countdown drops to 5
		// seconds.
		if (game.IsNetworkGame() && game.diceThrown == 1)
		{
			// this started a new turn, so start a count down.
			int delay = timePerTurn;
			if (PhotonYatzyPlayer.debugNetwork)
			{
				delay /= 4;
			}
			playerTimeout = Time.time + delay + timeEpsilon;
			playerList.GetPlayerListObject(players[playerIndex].playerId).StartCountDown(delay, OnGameTimerEnd);
		}
	}

	void OnGameTimerEnd(CountDownTimer t)
	{
		throwButtonT.SetEnabled(false, false);
	}

	public void DoPlayerAction(YatzyPadRows row)
	{
		// Stops the current player's on-screen countdown before passing the action to the model.
		PlayerListObject playerObject = playerList.GetPlayerListObject( players[game.currentPlayerTurn].playerId );
		if (playerObject != null)
		{
			playerObject.StopCountDown();
		}
		game.DoPlayerAction(row, players[game.currentPlayerTurn].isLocalPlayer);
	}

	/// <summary>
	/// Handles the model's roll event: it applies new faces to the dice that are not held, picks a
	/// landing spot for each of them, moves them off screen and starts the roll animation.
	/// </summary>
	void RollDice(YatzyGame yatzyGame, DiceValue[] diceFaces)
	{
		// Clears the current player's preview values from the previous throw.
		scoreTable.scoreColumns[game.currentPlayerTurn].ResetTemporaryValues();
		for (int i = 0; i < diceFaces.Length; i++)
		{
			if (dice[i].Selected == false)
			{
				dice[i].SetFace(diceFaces[i]);
			}
		}

		// Held dice stay where they are, so their (x, z) positions are blocked from the start.
		List<Vector2> usedPositions = new List<Vector2>();
		foreach (DiceVisual d in dice)
		{
			if (d.Selected)
			{
				usedPositions.Add(new Vector2(d.transform.position.x, d.transform.position.z));
			}
		}

		for (int i = 0; i < dice.Count; i++)
		{
			DiceVisual d = dice[i];
			if (d.Selected == false)
			{
				bool debug = d == dice[dice.Count-1];
				Vector2 pos = FindDiceDestination(usedPositions, i, debug);


				if (debug)
				{
					Debug.Log("Find dest for "+d.transform.parent.name);
				}

				// Each new destination is added to the blocked list, so dice later in the list
				// avoid it.
				usedPositions.Add(pos);
				d.SetTargetPos(new Vector3(pos.x, cubeHeight, pos.y));
			}
		}

		foreach (DiceVisual d in dice)
		{
			if (!d.Selected)
			{
				d.MoveOutOfScreen();
			}
		}
		StartCoroutine(StartDiceRollingAnimation());
	}

	/// <summary>
	/// Splits the range [min, max] into one slot per die and picks a slot, then a uniform point
	/// within it. The candidate list holds every slot once and extra copies of the first and last
	/// slots, and each used position removes its slot's first copy with 70% probability. With 0 to
	/// 1 and five dice, slots are 0.2 wide and a used x of 0.5 maps to slot 2.
	/// </summary>
	float WeightedRandom (float min, float max, List<Vector2> usedPositions)
	{
		float submaxrange = (max - min) / dice.Count;

		List<int> validIndices = new List<int>();
		for (int i = 0; i < dice.Count; i++)
		{
			validIndices.Add(i);
		}
		validIndices.Add(0);
		validIndices.Add( dice.Count-1 );

		foreach (Vector2 u in usedPositions)
		{
			int k = Mathf.FloorToInt( ((u.x - min) / (max - min))*dice.Count );

			if (UnityEngine.Random.value < 0.7)
			{
				validIndices.Remove(k);
			}
		}
		// Each remaining entry is equally likely, so the end slots start with double weight.
		int range = validIndices[Random.Range(0, validIndices.Count)];

		return min + range*submaxrange + Random.value * submaxrange;
	}

	/// <summary>
	/// Uses fixed placement when configured; otherwise it looks for a spot whose rightward throw
	/// path is clear, and falls back to plain non-overlap.
	/// </summary>
	Vector2 FindDiceDestination(List<Vector2> usedPositions, int index, bool debug = false)
	{
		if (fixedDicePosition)
		{
			float[] fixedYtoUse = dice.Count==5?fixedY5Dice:fixedY;
			return new Vector2(WeightedRandom(fixedXMinMax[0], fixedXMinMax[1],usedPositions), fixedYtoUse[ index%fixedYtoUse.Length]);
		}

		Vector2 pos;
		pos = new Vector2();
		bool usedDestination = false;
		float diceRadius = dice[0].radius2D;
		int numAttempts = 50;
		do
		{
			pos = GetFreeDicePosition(usedPositions, diceRadius, true);
			// GetFreeDicePosition returns Vector2.zero when no spot with a clear throw path was
			// found, so zero serves as the failure value here.
			usedDestination = pos == Vector2.zero;
			numAttempts--;
		}
		while (usedDestination && numAttempts > 0);

		if (usedDestination)
		{
			// Unable to get a position that does not cross other dice on throw.
			pos = GetFreeDicePosition(usedPositions, diceRadius, false);
		}
		return pos;
	}

	/// <summary>
	/// Samples up to 100 random points in the play field, skipping points inside the UI-covered
	/// rectangle and points that clash with used positions. A clash means the throw line running
	/// right from the point comes within two dice radii of a used spot, or, without throw-path
	/// checks, the point itself lies within two radii. On failure it returns zero in throw-path
	/// mode, and otherwise the last sampled point.
	/// </summary>
	public Vector2 GetFreeDicePosition(List<Vector2> usedPositions, float diceRadius, bool includeThrowPath)
	{
		float p = 1.5f;
		Vector2 pos = Vector2.zero;
		for (int j = 0; j < 100; j++)
		{
			// Raising the random value to the power 1.5 pulls x toward boundsFrom.x; for example,
			// 0.5 becomes about 0.354 of the way across.
			pos.x = Mathf.Lerp(boundsFrom.x, boundsTo.x, Mathf.Pow(Random.value, p));
			pos.y = Random.Range(boundsFrom.y, boundsTo.y);

			bool insideExcludedBounds = (excludedBoundsFrom.x < pos.x && excludedBoundsTo.x > pos.x &&  excludedBoundsFrom.y < pos.y && excludedBoundsTo.y > pos.y);

			if (insideExcludedBounds)
			{
				// UI ocludes this area
				continue;
			}

			// check if doesn't overlap with other dices
			foreach (Vector2 i in usedPositions)
			{
				if (includeThrowPath)
				{
					Vector2 a = pos;
					// The line reaches 99 units to the right, far enough to act as the whole path
					// the die travels on its way in.
					Vector2 b = pos+Vector2.right*99;

					float radius = diceRadius*2;
					insideExcludedBounds = MathExt.IntersectionLineSegmentCircle(a, b, i, radius);
					if (insideExcludedBounds)
					{
						break;
					}
				}
				else
				{
					if (Vector3.Distance(pos, i) < diceRadius*2)
					{
						insideExcludedBounds = true;
						break;
					}
				}
			}
			if (!insideExcludedBounds)
			{
				return pos;
			}
		}

		// Returning zero lets FindDiceDestination tell failure apart; without throw-path checks,
		// the last candidate is used even if it overlaps.
		if (includeThrowPath)
		{
			return Vector2.zero;
		}

		return pos;
	}

	bool AnyRollingDice(List<DiceVisual> l)
	{
		foreach (DiceVisual d in l)
		{
			if (d.IsRolling)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Starts the dice from left to right by target x, staggered 0.05 to 0.1 seconds apart, waits
	/// one more frame, then polls each frame until none are rolling before telling the model the
	/// roll has finished.
	/// </summary>
	IEnumerator StartDiceRollingAnimation()
	{
		List<DiceVisual> diceToRoll = new List<DiceVisual>();
		foreach (DiceVisual d in dice)
		{
			if (!d.Selected)
				diceToRoll.Add(d);
		}
		diceToRoll.Sort(delegate (DiceVisual x, DiceVisual y) { return x.target.x.CompareTo(y.target.x); });

		foreach (DiceVisual d in diceToRoll)
		{
			d.StartAnimateRollDice();
			yield return new WaitForSeconds(Random.Range(0.05f,0.1f));
		}
		yield return null;

		while(AnyRollingDice(diceToRoll))
		{
			yield return null;
		}

		bool isLocalPlayer = players[game.currentPlayerTurn].isLocalPlayer;
		game.DiceFinishRolling(isLocalPlayer);
	}

	void OnDrawGizmos ()
	{
		Vector3 f = new Vector3(boundsFrom.x, 0, boundsFrom.y);
		Vector3 t = new Vector3(boundsTo.x, 0, boundsTo.y);
		Vector3 c = (f + t) * 0.5f;
		Gizmos.DrawWireCube(c, t - f + Vector3.up * 0.1f);
		// Marks the corner (boundsTo.x, boundsFrom.y), the same point ComputeVisualBounds projects
		// to find the right edge.
		Gizmos.DrawSphere( new Vector3(boundsTo.x, 0, boundsFrom.y), 0.1f );
	}

	/// <summary>
	/// Fits the play field to the current screen. The right edge comes from a viewport ray at 1 -
	/// rightMargin hitting the y = 0 plane. The left edge comes from the bottom-right corner of
	/// rightMarginTransform, shifted right by rightMargin of the screen width. The player list's
	/// corners are then projected onto the same plane to form the excluded rectangle.
	/// </summary>
	void ComputeVisualBounds()
	{
		Vector3 f = new Vector3(boundsTo.x, 0, boundsFrom.y);
		Vector3 screenPoint = camera.WorldToViewportPoint (f);
		screenPoint.x = 1-rightMargin;

		Ray ray = camera.ViewportPointToRay (screenPoint);
		float distance = 0;
		if (MathExt.IntersectPlane (Vector3.down, Vector3.zero, ray, out distance))
		{
			boundsTo.x = ray.GetPoint (distance).x;
			Debug.DrawRay (ray.origin, ray.direction * distance, Color.green, 10);
		}
		else
		{
			Debug.DrawRay (ray.origin, ray.direction, Color.red, 10);
		}

		Vector3[] corners1 = new Vector3[4];
		rightMarginTransform.GetWorldCorners (corners1);
		Vector3 pos = corners1[3];
		pos.x += rightMargin*Screen.width;

		ray = camera.ScreenPointToRay (pos);
		if (MathExt.IntersectPlane (Vector3.down, Vector3.zero, ray, out distance))
		{
			boundsFrom.x = ray.GetPoint (distance).x;
			Debug.DrawRay (ray.origin, ray.direction * distance, Color.green, 10);
		}
		else
		{
			Debug.DrawRay (ray.origin, ray.direction, Color.red, 10);
		}

		// Keeps the left edge just left of the right edge, so the random x range never inverts.
		if (boundsFrom.x > boundsTo.x)
		{
			boundsFrom.x = boundsTo.x - 0.01f;
		}

		RectTransform playerListTransform = playerList.GetComponent<RectTransform>();
		Vector3[] corners = new Vector3[4];
		playerListTransform.GetWorldCorners(corners);

		// Starts from extreme values, so the min/max pass below takes the bounds from the
		// projected corners alone.
		excludedBoundsFrom = Vector2.one * 9999;
		excludedBoundsTo = Vector2.one * -9999;

		Canvas c = playerListTransform.GetComponentInParent<Canvas>();
		UnityEngine.UI.CanvasScaler cs = c.GetComponent<UnityEngine.UI.CanvasScaler>();
		Vector2 refRes = cs.referenceResolution;

		float refAspect = refRes.x/refRes.y;
		Vector2 realSize = new Vector2(Screen.width, Screen.height);
		float realAspect = realSize.x / realSize.y;

		// In landscape, the player list's lowest corners are raised to mid-screen height, so the
		// excluded area covers the top half of the list's span.
		if (Screen.width > Screen.height) // do this only on landscape
		{
			// move down top left and right corners to the bottom
			float minY = 99999;
			float maxY = -99999;
			foreach (Vector3 i in corners)
			{
				maxY = Mathf.Max(maxY, i.y);
				minY = Mathf.Min(minY, i.y);
			}

			float middleY = Screen.height / 2;
			for (int i = 0; i < corners.Length; i++)
			{
				Vector3 cornerTmp = corners[i];
				if (Mathf.Abs(cornerTmp.y - minY) < 0.1f)
				{
					cornerTmp.y = middleY;
				}
				corners[i] = cornerTmp;
			}
		}

		for (int i = 0; i < 4; i++)
		{
			ray = camera.ScreenPointToRay (corners[i]);
			if (MathExt.IntersectPlane (Vector3.down, Vector3.zero, ray, out distance))
			{
				Vector3 p = ray.GetPoint(distance);
				for (int j = 0; j < 2; j++)
				{
					// Component j*2 picks x for j = 0 and z for j = 1, so the excluded rectangle
					// is stored in (x, z) like the play field.
					excludedBoundsFrom[j] = Mathf.Min(excludedBoundsFrom[j], p[j*2]);
					excludedBoundsTo[j] = Mathf.Max(excludedBoundsTo[j], p[j*2]);
				}
			}
		}
	}

	/// <summary>
	/// Moves each die to a free spot that avoids the other dice's current targets. Dice earlier in
	/// the list already have updated targets, so later dice avoid the new spots.
	/// </summary>
	public void RepositionDice(bool includeThrowPath= false)
	{
		for (int i = 0; i < dice.Count; i++)
		{
			DiceVisual d = dice[i];
			Vector3 pos = d.target;
			List<Vector2> usedPositions = new List<Vector2>();
			for (int z = 0; z < dice.Count; z++)
			{
				if (z == i)
				{
					continue;
				}
				usedPositions.Add(new Vector2(dice[z].target.x, dice[z].target.z));
			}
			Vector2 free = GetFreeDicePosition(usedPositions, dice[0].radius2D, includeThrowPath);
			pos.x = free.x;
			pos.z = free.y;
			// While dice are rolling, only the target changes, so the animation reaches the new
			// spot instead of jumping there.
			if (game.gameState != YatzyGameState.DiceAreRolling)
			{
				d.transform.parent.position = pos;
			}
			d.SetTargetPos(pos);
		}
	}

	/// <summary>
	/// RepositionDiceOnScreenResize runs before the players check, so the play field stays current
	/// even before any seat exists.
	/// </summary>
	void Update()
	{
		RepositionDiceOnScreenResize();

		if (players==null || players.Count == 0)
		{
			return;
		}

		YatzyPlayer localPlayer = GetLocalPlayer();

		AutoStartNetworkGame(localPlayer);

		CheckForServerMove(localPlayer);

		UpdatePlayersState();

		StartWhenAllVoted();

		// The first game begins on the first frame that has players; in a network game that is
		// after the first seat is created.
		if (!isGameInitialized)
		{
			isGameInitialized = true;
			game.DoBeginNewGame();
		}
	}

	/// <summary>
	/// Master client only: once the lobby has held enough players for timeEpsilon seconds, it
	/// starts when every seat has voted, with more than one seat, or as soon as four seats are
	/// filled.
	/// </summary>
	void StartWhenAllVoted()
	{
		if (game.IsNetworkGame() && game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers)
		{
			if (PhotonNetwork.isMasterClient)
			{
				if (game.stateChangeTime + timeEpsilon < Time.time)
				{
					if ((GetStartVotes().Count == players.Count && GetStartVotes().Count > 1))
					{
						InvokeStartNetworkGame();
					}
					else if (players.Count == 4)
					{
						InvokeStartNetworkGame();
					}
				}
			}
		}
	}

	void UpdatePlayersState()
	{
		if (game != null)
		{
			if (game.gameState == YatzyGameState.PlayerSelectionRequested || game.gameState == YatzyGameState.PlayerSelection || game.gameState == YatzyGameState.InitPlayerTurn)
			{
				// Guards against turn indices beyond the list and against destroyed seats.
				if (players != null && players.Count > game.currentPlayerTurn && players[game.currentPlayerTurn] != null)
				{
					players[game.currentPlayerTurn].UpdatePlayerState();
				}
			}
		}
	}

	void RepositionDiceOnScreenResize()
	{
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);

		// debugPlayField forces a recompute every frame, which is useful while editing the layout.
		if (lastScreenSize != screenSize || debugPlayField)
		{
			lastScreenSize = screenSize;
			ComputeVisualBounds();
			if (game.gameState == YatzyGameState.PlayerSelectionRequested || game.gameState == YatzyGameState.PlayerSelection || game.gameState == YatzyGameState.DiceAreRolling)
			{
				RepositionDice();
			}
		}

		if (visualizePlayField)
		{
			UpdateDebugPlayField();
		}
	}

	/// <summary>
	/// On the master client, it plays the current network player's move once their turn timeout has
	/// passed, unless a player left within the last five seconds.
	/// </summary>
	void CheckForServerMove(YatzyPlayer localPlayer)
	{
		float leaveGracetime = 5.0f;
		if (lastPlayerDestroyedTime > Time.time - leaveGracetime)
		{
			// player left room. Don't start server move yet.
			return;
		}

		if (game.gameState == YatzyGameState.PlayerSelection)
		{
			if (game.IsNetworkGame() && localPlayer != null && localPlayer.networkPlayer != null)
			{
				if (PhotonNetwork.isMasterClient)
				{
					if (Time.time > playerTimeout)
					{
						if (players[game.currentPlayerTurn].networkPlayer != null)
						{
							// Waits three more seconds before another forced move, so the result
							// of this one can arrive first.
							playerTimeout = Time.time + 3; // need some time to wait for incoming change.
							players[game.currentPlayerTurn].ServerMove();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// On the master client in a public room, it starts the match once the lobby has had enough
	/// players for more than 30 seconds without a state change; private rooms wait for votes.
	/// </summary>
	void AutoStartNetworkGame(YatzyPlayer localPlayer)
	{
		if (game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers && game.IsNetworkGame() && localPlayer != null && localPlayer.networkPlayer != null)
		{
			if (PhotonNetwork.isMasterClient) {
				float delta = Time.time - game.stateChangeTime;
				if (delta > 30) {
					YatzyGameConfig config = game.GetConfig ();
					if (!config.privateRoom) {
						game.stateChangeTime = Time.time;
						InvokeStartNetworkGame ();
					}
				}
			}
		}
	}

	void LateUpdate()
	{
		// Runs one queued network command per frame, after all Update work has finished.
		if (commandQueue != null)
		{
			commandQueue.TickCommand();
		}
	}

	/// <summary>
	/// Draws the play field and the excluded rectangle as two closed loops in one line renderer,
	/// creating the renderer on first use; the loops are joined by one connecting segment.
	/// </summary>
	void UpdateDebugPlayField()
	{
		LineRenderer lineRenderer = GetComponentInChildren<LineRenderer>();
		if (lineRenderer==null)
		{
			GameObject g0 = new GameObject();
			g0.transform.parent = transform;
			lineRenderer = g0.AddComponent<LineRenderer>();
		}
		lineRenderer.SetWidth(0.01f, 0.01f);
		lineRenderer.SetVertexCount(10);
		lineRenderer.SetPositions( new Vector3[] {new Vector3(boundsFrom.x, 0.01f, boundsFrom.y),
			new Vector3(boundsFrom.x, 0.01f, boundsTo.y),
			new Vector3(boundsTo.x, 0.01f, boundsTo.y),
			new Vector3(boundsTo.x, 0.01f, boundsFrom.y),
			new Vector3(boundsFrom.x, 0.01f, boundsFrom.y),

			new Vector3(excludedBoundsFrom.x, 0.01f, excludedBoundsFrom.y),
			new Vector3(excludedBoundsFrom.x, 0.01f, excludedBoundsTo.y),
			new Vector3(excludedBoundsTo.x, 0.01f, excludedBoundsTo.y),
			new Vector3(excludedBoundsTo.x, 0.01f, excludedBoundsFrom.y),
			new Vector3(excludedBoundsFrom.x, 0.01f, excludedBoundsFrom.y)
		});
	}

	/// <summary>
	/// Applies a roll received for a network player. It checks the game state and whose turn it is,
	/// copies the sender's held flags onto the dice, keeps held faces and takes new faces for the
	/// rest. It returns false without changing anything when a check fails; otherwise it returns
	/// what BeginRollDice returns.
	/// </summary>
	public bool StartRollDice(int[] diceValues, int playerid, bool[]selectionState)
	{

		if (game==null)
		{
			return false;
		}

		if (dice==null)
		{
			return false;
		}

		if (game.gameState != YatzyGameState.PlayerSelectionRequested
		    && game.gameState != YatzyGameState.PlayerSelection
		    && game.gameState != YatzyGameState.InitPlayerTurn
		    && game.gameState != YatzyGameState.DiceRollRequested)
		{
			MLog.Log("GUICon", "Skip start roll dice: game.gameState was "+game.gameState);
			Debug.LogWarning("Skip start roll dice: game.gameState was "+game.gameState);
			return false;
		}

		if (game.currentPlayerTurn != playerid)
		{
			MLog.Log("GUICon", "game.currentPlayerTurn "+game.currentPlayerTurn+" != playerid "+playerid);
			Debug.LogWarning("game.currentPlayerTurn "+game.currentPlayerTurn+" != playerid "+playerid);
			return false;
		}

		for (int i = 0; i < dice.Count; i++)
		{
			if (dice[i]==null)
			{
				Debug.LogWarning("Dice "+i+" is null");
				return false;
			}
			// The held flags must be applied before faces are built, because they decide which
			// incoming values are used.
			dice[i].Selected = selectionState[i];
		}

		if (throwButtonT != null) {
			throwButtonT.gameObject.SetActive( true );
			throwButtonT.SetEnabled(false, false);
		}

		DiceValue [] diceFaces = new DiceValue[game.NumberOfDice()];
		int rollCount = 0;
		for (int i = 0; i < dice.Count; i++)
		{
			if (dice[i].Selected)
			{
				diceFaces[i] = dice[i].face;
			}
			else
			{
				diceFaces[i]=(DiceValue)diceValues[i];
				// Counts the dice actually rolled, which picks the roll sound.
				rollCount++;
			}
		}

		PlayDiceRollAudio(rollCount);
		return game.BeginRollDice (diceFaces, playerid);
	}

	public int[] ComputeDiceRollInt()
	{
		DiceValue[] diceValues = ComputeDiceRoll();
		int[] vals = new int[diceValues.Length];
		for(int i=0;i<diceValues.Length;i++)
		{
			vals[i] = (int)(diceValues[i]);
		}
		return vals;
	}

	/// <summary>
	/// Keeps held faces and draws 1 to 6 for the rest, since Random.Range with integers excludes
	/// its upper bound.
	/// </summary>
	public DiceValue[] ComputeDiceRoll()
	{
		DiceValue [] diceFaces = new DiceValue[game.NumberOfDice()];
		for (int i = 0; i < dice.Count; i++)
		{
			if (dice[i].Selected)
			{
				diceFaces[i] = dice[i].face;
			}
			else
			{
				diceFaces[i]=(DiceValue)Random.Range(1, 7);
			}
		}
		return diceFaces;
	}

	public bool StartRollDiceHotseat(int playerid)
	{
		throwButtonT.gameObject.SetActive( true );
		throwButtonT.SetEnabled(false, false);
		// Faces are generated locally; audio plays only if the model accepts the roll.
		DiceValue [] diceFaces = ComputeDiceRoll();
		bool beginRollDice = game.BeginRollDice (diceFaces, playerid);
		if (!beginRollDice)
		{
			return false;
		}

		int rollCount = 0;
		for (int i = 0; i < dice.Count; i++)
		{
			if (!dice[i].Selected)
			{
				rollCount++;
			}
		}

		PlayDiceRollAudio(rollCount);
		return true;
	}

	/// <summary>
	/// Picks a sound by dice count: one, two, three or four (zero also takes this branch), or more;
	/// each starts 0.2 seconds late.
	/// </summary>
	void PlayDiceRollAudio(int rollCount)
	{
		if (rollCount == 1)
		{
			audioManager.roll1.PlayDelayed(0.2f);
		}
		else if (rollCount == 2)
		{
			audioManager.roll2.PlayDelayed(0.2f);
		}
		else if (rollCount <= 4)
		{
			audioManager.roll3and4.PlayDelayed(0.2f);
		}
		else
		{
			audioManager.roll5and6.PlayDelayed(0.2f);
		}
	}

	/// <summary>
	/// Entry point for UI buttons that pass the message as an int; it sends the message, then
	/// toggles the chat panel, finding the panel again if the cached reference was lost.
	/// </summary>
	public void SendChatMessage(int message)
	{
		SendChatMessage((ChatMessage)message);
		if (_chatPanel == null)
		{
			_chatPanel = FindObjectOfType<ChatPanel>();
		}
		_chatPanel.Toogle();
	}

	void SendChatMessage(ChatMessage message)
	{
		// Sends through the first local seat; a hotseat seat has no network player, so nothing is
		// sent.
		foreach (YatzyPlayer p in players)
		{
			if (p.isLocalPlayer)
			{
				if (p.networkPlayer != null)
				{
					p.networkPlayer.SendChatMessage(message);
				}
				return;
			}
		}
	}

	public void ReceivedChatMessage(ChatMessage m, PlayerID playerid)
	{
		playerList.ReceivedChatMessage(m, playerid);
	}

	public void DiceSelectionChanged(DiceVisual diceVisual)
	{
		// For the local turn, the throw button is hidden once every die is held, since a throw
		// would change nothing.
		if (players[game.currentPlayerTurn].isLocalPlayer) {
			bool allSelected = true;
			foreach (DiceVisual d in dice) {
				if (d.Selected == false) {
					allSelected = false;
					break;
				}
			}
			throwButtonT.gameObject.SetActive (!allSelected);
		}
	}

	public void RateGameNever()
	{
		YatzyStat ystat = YatzyStat.GetInstance();
		ystat.reviewNever = true;
		ystat.Save();
		showAppReview.gameObject.SetActive( false );
	}

	public void RateGameLater()
	{
		YatzyStat ystat = YatzyStat.GetInstance();
		ystat.reviewLater = true;
		ystat.Save();
		showAppReview.gameObject.SetActive( false );
	}

	public void RateGameNow()
	{
		showAppReview.gameObject.SetActive( false );
		YatzyStat ystat = YatzyStat.GetInstance();
		// Rating now also sets reviewNever, so the prompt is not offered again.
		ystat.reviewNever = true;
		ystat.Save();
		string package_name = "com.lanrivo.yatzy";
		// Opens the store listing through the market URI, and falls back to the web page if that
		// call throws.
		try {
			Application.OpenURL("market://details?id=" + package_name);
		} catch (System.Exception) {
			Application.OpenURL("http://play.google.com/store/apps/details?id=" + package_name);
		}
	}

	/// <summary>
	/// Turns an unfinished online match into a local one: remote players are marked offline, the
	/// config becomes non-network with fresh name, icon and sprite arrays, and every seat converts
	/// to offline. The current player's state is then refreshed so the turn can go on.
	/// </summary>
	public void NetworkDisconnect(bool showNetworkProblem = true)
	{
		if (game.gameState != YatzyGameState.GameOver)
		{
			// save network game for local users
			PlayerID localPlayerId = null;
			foreach (YatzyPlayer p in players)
			{
				if (p.isLocalPlayer) {
					localPlayerId = p.playerId;
				}
			}
			playerList.MarkAllButLocalPlayerOffline(localPlayerId);

			YatzyGameConfig cfg = game.GetConfig();
			cfg.networkGame = false;
			cfg.playerNames = new string[players.Count];
			cfg.playerIcons = new int[players.Count];
			cfg.playerSprites = new Sprite[players.Count];
			foreach (YatzyPlayer p in players)
			{
				p.ConvertToOfflinePlayer();
			}

			if (players.Count> game.currentPlayerTurn && players[game.currentPlayerTurn] != null)
			{
				players[game.currentPlayerTurn].UpdatePlayerState();
			}

			if (showNetworkProblem)
			{
				StartCoroutine(ShowNetworkIcon());
			}
		}
	}

	/// <summary>
	/// Shows the connection warning for three seconds; both steps check for null because the object
	/// is optional.
	/// </summary>
	IEnumerator ShowNetworkIcon()
	{
		if (wifiProblems != null)
		{
			wifiProblems.SetActive(true);
		}
		yield return new WaitForSeconds(3);
		if (wifiProblems != null)
		{
			wifiProblems.SetActive(false);
		}
	}
}
