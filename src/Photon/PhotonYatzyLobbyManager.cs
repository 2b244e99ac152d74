using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

namespace Photon
{
    // Status of connection
    public enum YatzyLobbyManagerState
    {
        WaitingForPlayers,
        StartingGame,
        GameInProgress
    }

    public class PhotonYatzyLobbyManager : PunBehaviour
    {
        // Maximum number of players the game has. Yatzy has 4.
        const int yatzyMaxPlayers = 4;
        /// <summary>
        /// Only clients with the same version string are matched together by ConnectUsingSettings.
        /// </summary>
        const string _gameVersion = "1.11";

        private YatzyGameConfig yatzyGameConfig;

        // Flag stating whether client is connecting or not
        private bool isConnecting;

        // Reference to players. The players are copied from the photon  representation and Yatzy related data is saved here
        public List<PhotonYatzyPlayer> players;

        // Helper variable to keep track the status of the connection
        public YatzyLobbyManagerState state = YatzyLobbyManagerState.WaitingForPlayers;

        // Reference to gui controller so that gui can be refreshed when receiving updates
        public YatzyGUIController guiController;

        // Reference to the game
        public YatzyGame game;

	    // The prefab to use for representing the player
        [Tooltip("The prefab to use for representing the player")]
        public GameObject playerPrefab;

        // Log level for photon to use
        public PhotonLogLevel Loglevel = PhotonLogLevel.Informational;

        // Countdown in seconds shown before the game starts
        public float prematchCountdown = 30f;

        public event Action<int[], string[], Sprite[], string[]> PlayersChanged = (a, b, c, d) => {};

        private AvatarImages avatarImages;
        private Dictionary<string, Sprite> spritesLookup;

        void Awake()
        {
            spritesLookup = new Dictionary<string, Sprite>();
            avatarImages = FindObjectOfType<AvatarImages>();
            game = FindObjectOfType<YatzyGame>();
            players = new List<PhotonYatzyPlayer>();
            guiController = FindObjectOfType<YatzyGUIController>();
            PhotonNetwork.logLevel = Loglevel;
            // The lobby is not joined automatically, and scenes are not synced; matching goes
            // through JoinRandomRoom with property filters.
            PhotonNetwork.autoJoinLobby = false;
            PhotonNetwork.automaticallySyncScene = false;
        }


        /// <summary>
        /// Start the connection process sequence.
        /// - If already connected, we attempt joining a random room
        /// - if not yet connected, Connect this application instance to Photon Cloud Network
        /// </summary>
        void Start()
        {
		    yatzyGameConfig = YatzyGameConfig.LazyInstantiate();
            if (game.IsNetworkGame())
            {
                // Setup network play
                game.SetNetworkLobby();
                // A leftover room or lobby from an earlier session is left before connecting
                // again.
                if (PhotonNetwork.connectedAndReady)
                {
                    if (PhotonNetwork.room != null)
                        PhotonNetwork.LeaveRoom();
                    if (PhotonNetwork.insideLobby)
                        PhotonNetwork.LeaveLobby();
                }
                PhotonNetwork.playerName = yatzyGameConfig.onlinePlayerName;
                Hashtable props = new Hashtable
                    {
                        {"spritename", yatzyGameConfig.onlinePlayerSprites}, 
                        {"votestart", false}
                    };
                PhotonNetwork.player.SetCustomProperties(props);
                Connect();
            }
            else 
            {
                // Local games turn the lobby object off so none of the Photon callbacks run.
                gameObject.SetActive(false);
            }
        }

        // Connects to Photon network
        public void Connect()
        {
            // isConnecting gates OnConnectedToMaster, so a master connection that this object did
            // not request does not start a room search.
            isConnecting = true;
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.JoinRandomRoom(CreateRoomProperties(), yatzyMaxPlayers);
            }
            else
            {
                PhotonNetwork.ConnectUsingSettings(_gameVersion);
            }
        }

	    // Helper method to get the photon player's sprite.
        public void GetPlayerSprite(PhotonPlayer player, Action<Sprite> onSpriteReady )
	    {
		    string spritename = (string)player.CustomProperties["spritename"];
            avatarImages.LoadImage(spritename, onSpriteReady);
	    }

        private Sprite GetSprite(string name)
        {
            Sprite sprite = null;
            if (spritesLookup.TryGetValue(name, out sprite))
            {
                return sprite;
            }
            Texture2D avatarTexture = Resources.Load<Texture2D>(name);
            // Textures are loaded from Resources and wrapped in a sprite once per name; later
            // calls reuse the cached sprite. A name with no matching texture makes avatarTexture
            // null and throws here.
            sprite = Sprite.Create(avatarTexture, new Rect(0, 0, avatarTexture.width, avatarTexture.height), new Vector2(0.5f, 0.5f));
            spritesLookup[name] = sprite;

            return sprite;
        }

	    // Refresh playerlist to GUI
        public void RefreshPlayerList()
        {
            string[] playerNicknames = new string[PhotonNetwork.playerList.Length];
            List<PhotonPlayer> sortedPlayers = new List<PhotonPlayer>(PhotonNetwork.playerList);
            // Sorting by Photon ID gives every client the same player order for the arrays passed
            // to PlayersChanged.
            sortedPlayers.Sort(delegate(PhotonPlayer x, PhotonPlayer y) { return x.ID.CompareTo(y.ID); });
            Sprite[] spriteList = new Sprite[PhotonNetwork.playerList.Length];
            int[] playerIDs = new int[PhotonNetwork.playerList.Length];
            string[] spritenames = new string[PhotonNetwork.playerList.Length];
            for (int i = 0; i < playerNicknames.Length; i++)
            {
                playerIDs[i] = sortedPlayers[i].ID;
                playerNicknames[i] = sortedPlayers[i].NickName;
                spritenames[i] = (string)sortedPlayers[i].CustomProperties["spritename"];
                spriteList[i] = GetSprite(spritenames[i]);
            }
            Debug.Log("Players " + playerNicknames.Length);
            PlayersChanged(playerIDs, playerNicknames, spriteList, spritenames);

            // State tracking
            if (PhotonNetwork.playerList.Length >= 2 && game.gameState == YatzyGameState.NetworkLobby)
            {
                game.SetNetworkLobbyEnoughPlayers();
            }
            else if (PhotonNetwork.playerList.Length <= 1 && game.gameState == YatzyGameState.NetworkLobbyEnoughPlayers)
            {
                game.SetNetworkLobby();
            }
        }

        public override void OnConnectedToMaster()
        {
            if (isConnecting)
            {
                Debug.Log("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN");
                PhotonNetwork.JoinRandomRoom(CreateRoomProperties(), yatzyMaxPlayers);
            }
        }

        public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            PhotonPlayer target = playerAndUpdatedProps[0] as PhotonPlayer;
            System.Collections.Hashtable changedProps = playerAndUpdatedProps[1] as System.Collections.Hashtable;
            Debug.Log("OnPhotonPlayerPropertiesChanged");
            guiController.ReceivedUpdateVotes();
        }

        // When Random Join Fails we create a new Game/Room.
        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            Debug.Log("#LobbyMan# OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
            // No room matched the filter, so a new one is created with the same properties. Those
            // properties are lobby-visible, so later clients can match it.
            PhotonNetwork.CreateRoom(null, CreateRoomOptions(), null);
        }

        private Hashtable CreateRoomProperties()
        {
            Debug.Log("Room: " +
                      (yatzyGameConfig.privateRoom ? yatzyGameConfig.privateRoomName.ToLower(CultureInfo.InvariantCulture) : "pub"));

            return new Hashtable { 
                     {"isFiveDiceGame", yatzyGameConfig.isFiveDiceGame}, 
                     {"rules", (int)yatzyGameConfig.rules}, 
                     {"room", yatzyGameConfig.privateRoom ? yatzyGameConfig.privateRoomName.ToLower(CultureInfo.InvariantCulture) : "pub"}
                   };
        }

        private RoomOptions CreateRoomOptions()
        {
            return new RoomOptions()
            {
                CustomRoomPropertiesForLobby = new string[] { "isFiveDiceGame", "rules", "room" },
                CustomRoomProperties = CreateRoomProperties(),
                MaxPlayers = yatzyMaxPlayers
            };
        }

        public override void OnJoinedRoom()
        {
            Debug.Log("#LobbyMan# OnJoinedRoom() called by PUN. Now this client is in a room.");
            // The asked-for room is reached, so a later return to the master server searches no more.
            isConnecting = false;

            if (playerPrefab == null)
            {
                // #Tip Never assume the Prefabs exist.
                Debug.LogError("<Color=Red><a>Missing</a></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'",this);
            }
            else 
            {
                Debug.Log("We are Instantiating LocalPlayer from " + SceneManager.GetActiveScene().name);

                // we're in a room. spawn a character for the local player. it gets synced by using PhotonNetwork.Instantiate
                GameObject gameObj = PhotonNetwork.Instantiate(this.playerPrefab.name, Vector3.zero, Quaternion.identity, 0);
                players.Add(gameObj.GetComponent<PhotonYatzyPlayer>());
                RefreshPlayerList();
            }
        }

        public override void OnDisconnectedFromPhoton()
        {
            Debug.Log("#LobbyMan# OnDisconnectedFromPhoton() was called by PUN");
            if (guiController != null)
            {
                guiController.NetworkDisconnect(true);
            }
        }


        public override void OnPhotonPlayerConnected(PhotonPlayer other)
        {
            Debug.Log("#LobbyMan# OnDisconnectedFromPhoton() was called by PUN");

            Debug.Log("OnPhotonPlayerConnected() " + other.NickName); // not seen if you're the player connecting
            Debug.Log("OnPhotonPlayerConnected isMasterClient " + other.IsMasterClient); // called before OnPhotonPlayerDisconnected

            RefreshPlayerList();
        }


        public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
        {
            Debug.Log("OnPhotonPlayerDisconnected() " + other.NickName); // seen when other disconnects
            Debug.Log("OnPhotonPlayerConnected isMasterClient " + other.IsMasterClient); // called before OnPhotonPlayerDisconnected

            RefreshPlayerList();
        }

    }

}
