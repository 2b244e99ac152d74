/*
 * Builds and keeps the player list rows, one PlayerListObject per player, stored in playerMap by
 * PlayerID. Local games build the rows once in Start from the game config. Network games rebuild
 * them each time the lobby manager's PlayersChanged fires in the idle, lobby or game-over states;
 * during a game they only mark departed players offline. Network games fill empty slots up to four
 * with waiting rows, which are removed when the game begins. Start votes show or hide each row's
 * start label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;
using Photon;

public class PlayerList : MonoBehaviour {
    public Sprite placeholderSprite;

    public GameObject playerListObjectPrefab;

    public ScalingPlayerList scalingPlayerList;

    ScoreTableBackground background;
    public YatzyGame game;

    Dictionary<PlayerID, PlayerListObject> playerMap;

    RectTransform lastField;
    public Sprite defaultAvatarSprite;

    YatzyGameConfig config;
    YatzyGUIController gui;

    Coroutine ScaleListWaiter;

    AvatarImages avatarImages;

    // Some annoying caching here, since we might need to rehash. The player list can be set up before we receive config data.
    int[] playerIds;
    string[] names;
    Sprite[] sprites;
    string[] usernames;

    void Start()
    {
        avatarImages = FindObjectOfType<AvatarImages>();

        scalingPlayerList = GetComponent<ScalingPlayerList>();

        playerMap = new Dictionary<PlayerID, PlayerListObject>();

        game = FindObjectOfType<YatzyGame>();
		background = FindObjectOfType<ScoreTableBackground>();

        config = YatzyGameConfig.LazyInstantiate();
        gui = FindObjectOfType<YatzyGUIController>();

        if (config.networkGame)
        {
            // With cached player data the rows are rebuilt from it. Otherwise the empty arrays
            // yield only four waiting rows.
            if (playerIds != null && playerIds.Length > 0)
            {
                Debug.Log("Set existing values");
                PlayersChanged(playerIds, names, sprites, usernames);
            }
            else
            {
                Debug.Log("Set default");
                PlayersChanged(new int[0], new string[0], new Sprite[0], new string[0]);
            }

            FindObjectOfType<PhotonYatzyLobbyManager>().PlayersChanged += PlayersChanged;

        }
        else
        {
            string[] playerNames = new string[config.numberOfPlayers];
            Sprite[] playerSprites = new Sprite[config.numberOfPlayers];
            int[] playerIds = new int[config.numberOfPlayers];

            for (int i = 0; i < config.numberOfPlayers; i++)
            {
                // Local players get ids 0 to numberOfPlayers - 1, matching their position, and
                // fall back to defaultAvatarSprite when the config has no sprite at that index.
                playerIds[i] = i;
                playerNames[i] = config.playerNames[i];

                if (config.playerSprites != null && config.playerSprites.Length > i)
                {
                    playerSprites[i] = config.playerSprites[i];
                }
                else
                {
                    playerSprites[i] = defaultAvatarSprite;
                }
            }

            // Usernames are null here, so no avatar is loaded by id.
            InitializePlayers(playerIds, playerNames, playerSprites, null);
        }

		// Current votes are applied once before subscribing, so the labels show votes already
		// cast.
		StartVotesChanged (gui.GetStartVotes ());
		gui.StartVotesChanged += StartVotesChanged;

        gui.game.AddGameStateListener(GameStateChanged);
    }

    void GameStateChanged(YatzyGame g)
    {
        // Start labels are kept only while the lobby has enough players; any other state hides
        // them all.
        if (g.gameState != YatzyGameState.NetworkLobbyEnoughPlayers)
        {  
            foreach (PlayerID playerId in playerMap.Keys)
            {
                playerMap[playerId].startLabel.Hide();
            }
        }

        if(g.gameState == YatzyGameState.BeginGame && config.networkGame)
        {
            // Children are walked from last to first, and rows still waiting for a player are
            // removed once a network game begins.
            for (int i = base.transform.childCount - 1; i >= 0; i--)
            {             
                PlayerListObject listObject = (base.transform.GetChild(i).GetComponentInChildren<PlayerListObject>());
                if (listObject.IsWaiting())
                {
                    Destroy((base.transform.GetChild(i).gameObject));
                }
            }
        }
    }

    void StartVotesChanged(List<int> votes)
    {
        // With rows for players 0, 1 and 2 and votes [2], player 2's label is shown and those of 0
        // and 1 are hidden. Vote ids without a row are ignored.
        if (gui.game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers || gui.game.gameState == YatzyGameState.GameOver)
        {
            List<PlayerID> toBeRemoved = new List<PlayerID>(playerMap.Keys);

            foreach (int playerId in votes)
            {
                PlayerID id = new PlayerID(playerId);

                PlayerListObject listObject;
                if (playerMap.TryGetValue(id, out listObject))
                {
                    listObject.startLabel.Show();
                }

                toBeRemoved.Remove(id);
            }

            foreach (PlayerID playerId in toBeRemoved)
            {
                playerMap[playerId].startLabel.Hide();
            }
        }
    }

    void DeleteChildComponents()
    {
        playerMap.Clear();

        // DestroyImmediate removes each child at once, so the walk runs backwards to keep indexes
        // valid, and the new rows are then the only children.
        for (int i = base.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(base.transform.GetChild(i).gameObject);
        }
    }

    void PlayersChanged(int[] playerIds, string[] names, Sprite[] sprites, string[] usernames)
    {
        this.playerIds = playerIds;
        this.names = names;
        this.sprites = sprites;
        this.usernames = usernames;

        Debug.Log("PlayerChanged " + playerIds.Length);

        string userstring = string.Empty;
        for(int i = 0; usernames != null && i < usernames.Length; i++)
        {
            userstring += usernames[i] + ", ";
        }

        // Before a game or after it ends, the rows are rebuilt from scratch. During a game they
        // are kept, so positions and colors stay, and departed players are only marked offline.
        if (game.gameState == YatzyGameState.Idle
            || game.gameState == YatzyGameState.NetworkLobby
            || game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers
            || game.gameState == YatzyGameState.GameOver)
        {
            Debug.Log("Init players " + names.Length + " usernames " + userstring);

            InitializePlayers(playerIds, names, sprites, usernames);
        }
        else
        {
            Debug.Log("Update players " + names.Length + " usernames " + userstring);
            UpdatePlayers(playerIds, names, sprites, usernames);
        }
    }

    void UpdatePlayers(int[] playerIds, string[] names, Sprite[] sprites, string[] usernames)
    {
        // Rows whose ids are missing from the new list are marked offline; ids without a row are
        // not added.
        List<PlayerID> toBeRemoved = new List<PlayerID>(playerMap.Keys);

        foreach(int id in playerIds)
        {
            toBeRemoved.Remove(new PlayerID(id));
        }

        foreach(PlayerID id in toBeRemoved)
        {
            playerMap[id].MarkPlayerOffline();
        }
    }

    public void MarkAllButLocalPlayerOffline(PlayerID localPlayer)
    {
        foreach (PlayerID playerId in playerMap.Keys)
        {
            if (playerId != localPlayer)
            {
                playerMap[playerId].MarkPlayerOffline();
            }
        }
    }

    /// <summary>
    /// Names ending with the localized robot postfix are kept whole. A first word over 12
    /// characters is cut to 12 ('abcdefghijklmno' gives 'abcdefghijkl'), and one of 9 to 12
    /// characters is returned alone. A shorter first word gets a space and the initials of later
    /// words, up to 12 characters ('abc de fg' gives 'abc df').
    /// </summary>
    public static string ShortenName(string str)
    {
        str = str.Trim();

        if (str.EndsWith(LocalizationManager.GetTermTranslation("SetupGame_robot_postfix")))
            return str;

        string[] args = str.Split(new char[] { ' ' });

        if (args[0].Length > 12)
        {
            return args[0].Substring(0, 12);
        }
        else if (args[0].Length > 8)
        {
            return (args[0]);
        }
        else
        {
            string amendedName = args[0] + " ";
            for (int i = 1; i < args.Length && amendedName.Length < 12; i++)
            {
                // Empty words from repeated spaces have no initial and are skipped.
                if (args[i].Length > 0)
                    amendedName += args[i][0];
            }
            return amendedName;
        }

    }

    /// <summary>
    /// The names array sets the row count, so ids must have at least as many entries. Each row's
    /// color is taken from background.playerColors by index.
    /// </summary>
    void InitializePlayers(int[] ids, string[] names, Sprite[] sprites, string[] userids)
    {
        DeleteChildComponents();

        for (int i = 0; i < names.Length; i++)
        {            
            GameObject listObjectGo = Instantiate(playerListObjectPrefab, base.transform);
            listObjectGo.transform.localScale = Vector3.one * scalingPlayerList.minSize;

            PlayerListObject listObject = listObjectGo.GetComponent<PlayerListObject>();

            if(Screen.orientation == ScreenOrientation.Portrait 
                || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                listObject.playerName.text = ShortenName(names[i]); 
            }
            else
            {
                listObject.playerName.text = names[i];
            }

            // A supplied sprite comes first. Otherwise the avatar is loaded by user id and set
            // when the load calls back, using the row captured for this pass of the loop.
            if (sprites != null && sprites.Length > i)
            {
                Debug.Log("Settings sprites to " + sprites[i].name);
                listObject.playerSprite.sprite = sprites[i];
            }
            else if (userids != null && userids.Length > i)
            {
                Debug.Log("Trying to load sprite for " + userids[i]);
                string spriteId = userids[i];

                avatarImages.LoadImage(spriteId, (Sprite sprite) =>
                {
                    Debug.Log("Loaded sprite ");
                    listObject.playerSprite.sprite = sprite;
                    listObject.playerSpriteId = spriteId;
                });
            }
            else
            {
                Debug.LogError("No avatar for " + i);
            }

            listObject.playerColor.color = background.playerColors[i];

            playerMap[new PlayerID(ids[i])] = listObject;
        }


        // Network games pad the list to four rows with waiting placeholders: two players give
        // waiting rows in slots 2 and 3, each colored by its slot.
        for (int i = names.Length; i < 4 && config.networkGame; i++)
        {
            GameObject go = Instantiate(playerListObjectPrefab, base.transform);
            go.transform.localScale = Vector3.one * scalingPlayerList.minSize;

            PlayerListObject listObject = go.GetComponent<PlayerListObject>();
           
            listObject.playerColor.color = background.playerColors[i];
            listObject.playerName.text = string.Empty;

            listObject.SetWaiting(true, i);

            go.transform.SetParent(base.transform, false);
            lastField = go.GetComponent<RectTransform>();
        }

        // The scaling coroutine can only start on an active object.
        if(gameObject.activeInHierarchy)
            ScaleListWaiter = StartCoroutine(WaitForScalingPlayerList());

        List <int> votes = gui.GetStartVotes();

        if (votes != null)
        {
            // In the lobby, the GUI refreshes the players and the current votes are reapplied,
            // since the rebuilt rows start with no label state.
            if (game.gameState == YatzyGameState.NetworkLobby || game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers)
            {
                // Missing label initializations.
                gui.ForceRefreshPlayers();

                StartVotesChanged(votes);
            }
        }
    }

    System.Collections.IEnumerator WaitForScalingPlayerList()
    {
        // Checks once per frame until a ScalingPlayerList is on this object, then positions it.
        while (scalingPlayerList == null)
        {
            scalingPlayerList = GetComponent<ScalingPlayerList>();
            yield return null;
        }
        scalingPlayerList.InitGUIPosition();
    }

    public PlayerListObject GetPlayerListObject(PlayerID playerId)
    {
        PlayerListObject playerListObject = null;
        // A missing id logs every known id and returns null, so the result must be checked by
        // callers.
        if(!playerMap.TryGetValue(playerId, out playerListObject))
        {
            string ids = string.Empty;
            foreach(PlayerID id in playerMap.Keys)
            {
                ids += id + ", ";
            }

            Debug.LogError("playermap does not contain " + playerId + " only " + ids);
        }

        return playerListObject;
    }

    void OnDestroy()
    {
        if (ScaleListWaiter != null)
            StopCoroutine(ScaleListWaiter);

        ScaleListWaiter = null;
    }

    public void ReceivedChatMessage(ChatMessage m, PlayerID playerid)
    {
        PlayerListObject listObject;
        // Chat messages for unknown players are logged as errors and dropped.
        if (playerMap.TryGetValue(playerid, out listObject))
        {
            listObject.ReceiveChatMessage(m);
        }
        else
        {
            Debug.LogError("Cannot find player " + playerid);
        }
    }

    void Update()
    {
    }
}
