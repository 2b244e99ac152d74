/*
 * Keeps the Yatzy game setup in one persistent object and stores it in PlayerPrefs: rules, dice
 * mode, player count, each seat's type, names, icon and avatar, and the online and private-room
 * settings. LazyInstantiate returns the instance already in the scene, or creates one that
 * survives scene loads and fills it with LoadConfig. LoadConfig calls Awake to rebuild the
 * four-seat arrays and default names, then overlays the saved values. SaveConfig writes the same
 * keys back, so a value changed on this object lasts only once SaveConfig has run.
 */
using I2.Loc;
using UnityEngine;

public class YatzyGameConfig : MonoBehaviour
{
    /// <summary>
    /// Cached instance for LazyInstantiate. It is set either from the object found in the scene or
    /// from the one created there.
    /// </summary>
    private static YatzyGameConfig thisStatic = null;

    public YatzyGameRules rules;

    public int numberOfPlayers = 1;

    public YatzyPlayerType[] players;

    public string[] playerNames;
    /// <summary>
    /// Name choices for each seat, indexed by icon. Seat 0 has two names and seats 1 to 3 have
    /// three, the third being the localized robot name.
    /// </summary>
    public string[][] playerNamesStandard;
    public Sprite[] playerSprites;

    /// <summary>
    /// Sprite reference string for the online avatar. It defaults to the first female avatar with a
    /// leading '$'.
    /// </summary>
    public string onlinePlayerSprites;

    /// <summary>
    /// Icon code per seat: 0 woman, 1 man, 2 robot. It selects both the avatar sprite and the
    /// seat's name.
    /// </summary>
    public int[] playerIcons;

    public string onlinePlayerName = string.Empty;

    public string privateRoomName = string.Empty;

    public bool networkGame;

    public bool privateRoom;

    public bool isFiveDiceGame = true;

    public void Awake()
    {
        // Arrays are sized for four seats regardless of numberOfPlayers.
        this.players = new YatzyPlayerType[4];
        this.playerNames = new string[4];
        this.playerNamesStandard = new string[4][];
        this.playerNamesStandard[0] = new string[2] { "Linda", "John" };
        this.playerNamesStandard[1] = new string[3] { "Nansy", "Oliver", "R3-D3 " + LocalizationManager.GetTermTranslation("SetupGame_robot_postfix") };
        this.playerNamesStandard[2] = new string[3] { "Maria", "Michael", "Chip " + LocalizationManager.GetTermTranslation("SetupGame_robot_postfix") };
        this.playerNamesStandard[3] = new string[3] { "Betty", "Daniel", "Beta " + LocalizationManager.GetTermTranslation("SetupGame_robot_postfix") };
    }

    public static YatzyGameConfig LazyInstantiate()
    {
        // An instance found in the scene is returned as it is, without LoadConfig. Only a newly
        // created instance loads the saved settings here.
        if (thisStatic == null)
        {
            thisStatic = FindObjectOfType<YatzyGameConfig>();
            if (thisStatic == null)
            {
                var g = new GameObject("YatzyConfig");

                thisStatic = g.AddComponent<YatzyGameConfig>();

                thisStatic.LoadConfig();

                DontDestroyOnLoad(g);
            }
        }
        return thisStatic;
    }

    public void LoadConfig()
    {
        // Booleans are stored as ints, with 1 meaning true. Any other stored value reads as false.
        privateRoom = PlayerPrefs.GetInt("YatzyGameConfig.privateRoom", 0) == 1;
        privateRoomName = PlayerPrefs.GetString("YatzyGameConfig.privateRoomName", string.Empty);

        onlinePlayerSprites = PlayerPrefs.GetString("YatzyGameConfig.onlinePlayerSprites", "$avatar-female-1");
        onlinePlayerName = PlayerPrefs.GetString("YatzyGameConfig.onlinePlayerName", string.Empty);

        // The current field value is the default, so with no saved key the five-dice setting
        // starts true.
        isFiveDiceGame = PlayerPrefs.GetInt("YatzyGameConfig.isFiveDiceGame", isFiveDiceGame ? 1 : 0) == 1;

        // With no saved rules, an en_US locale defaults to US rules and any other locale to SE.
        YatzyGameRules standardRules = PreciseLocale.GetLanguageID() == "en_US" ? YatzyGameRules.US : YatzyGameRules.SE;

        // The stored int is cast straight to the enum. SaveConfig writes 2 for DebugGame, 1 for US
        // and 0 otherwise.
        rules = (YatzyGameRules)PlayerPrefs.GetInt("YatzyGameConfig.isUsRules", (int)standardRules);
        // Saved counts outside 0..4 are clamped, and a missing key gives 4 players.
        numberOfPlayers = Mathf.Clamp(PlayerPrefs.GetInt("YatzyGameConfig.numberOfPlayers", 4), 0, 4);

        playerSprites = new Sprite[4];

        int[] standardIcons = { 0, 1, 2, 2 }; // 0 - woman; 1 - man; 2 - robot

        // Rebuilds the players, names and default-name arrays, so the loop below starts from fresh
        // defaults.
        Awake();

        playerIcons = new int[4];
        // All four seats are read, as SaveConfig writes them, so seats above the count come back
        // as saved when more players are picked.
        for (int i = 0; i < players.Length; i++)
        {
            // By default seat 0 is a person (Human) and every other seat a computer (Computer).
            players[i] = (YatzyPlayerType)PlayerPrefs.GetInt("YatzyGameConfig.playerType" + i, i == 0 ? (int)YatzyPlayerType.Human : (int)YatzyPlayerType.Computer);

            // Only the first two names of a seat can come from PlayerPrefs; the robot name always
            // stays built in. A saved name that is blank after trimming keeps the default.
            for (int j = 0; j < playerNamesStandard[i].Length; j++)
            {
                string n = playerNamesStandard[i][j];

                if (j < 2)
                {
                    n = PlayerPrefs.GetString("YatzyGameConfig_playerName" + i + j, n);
                }

                if (n.Trim().Length > 0)
                {
                    playerNamesStandard[i][j] = n;
                }
            }

            playerIcons[i] = PlayerPrefs.GetInt("YatzyGameConfig.playerIcons" + i, standardIcons[i]);

            // This asset stays in use when the icon code is not 0, 1 or 2.
            string asset = "avatar-female-1";

            // 0 - woman; 1 - man; 2 - robot
            if (playerIcons[i] == 0)
            {
                // Person avatars are numbered from 1 by seat and robot avatars from 0. For
                // example, seat 2 gives "avatar-male-3" for a man or "avatar-robot-2" for a robot.
                asset = "avatar-female-" + (i + 1);
            }
            else if (playerIcons[i] == 1)
            {
                asset = "avatar-male-" + (i + 1);
            }
            else if (playerIcons[i] == 2)
            {
                asset = "avatar-robot-" + i;
            }

            playerSprites[i] = Resources.Load<Sprite>(asset);
            // The name is chosen by icon modulo the seat's name count. Seat 0 with the robot icon
            // (2) gets 2 % 2 = 0, its first name, while seat 1 with icon 2 gets index 2, its robot
            // name.
            playerNames[i] = playerNamesStandard[i][playerIcons[i] % playerNamesStandard[i].Length];
        }

        networkGame = PlayerPrefs.GetInt("YatzyGameConfig.networkGame", networkGame ? 1 : 0) == 1;
    }

    public void SaveConfig()
    {
        Debug.LogWarning("Save  networkGame " + networkGame);
        PlayerPrefs.SetInt("YatzyGameConfig.privateRoom", privateRoom ? 1 : 0);
        PlayerPrefs.SetString("YatzyGameConfig.privateRoomName", privateRoomName);
        PlayerPrefs.SetString("YatzyGameConfig.onlinePlayerSprites", onlinePlayerSprites);
        PlayerPrefs.SetString("YatzyGameConfig.onlinePlayerName", onlinePlayerName);

        PlayerPrefs.SetInt("YatzyGameConfig.isFiveDiceGame", isFiveDiceGame ? 1 : 0);

        // Maps the rules to the same ints that LoadConfig casts back to the enum.
        PlayerPrefs.SetInt("YatzyGameConfig.isUsRules", (rules == YatzyGameRules.DebugGame ? 2 : rules == YatzyGameRules.US ? 1 : 0));
        PlayerPrefs.SetInt("YatzyGameConfig.numberOfPlayers", numberOfPlayers);


        for (int i = 0; i < players.Length; i++)
        {
            PlayerPrefs.SetInt("YatzyGameConfig.playerType" + i, (int)players[i]);
            // Stores at most the first two names of each seat, matching the ones LoadConfig reads.
            for (int j = 0; i < playerNamesStandard.Length && j < Mathf.Min(2, playerNamesStandard[i].Length); j++)
            {
                PlayerPrefs.SetString("YatzyGameConfig_playerName" + i + j, playerNamesStandard[i][j]);
            }

            if (i < playerIcons.Length)
                PlayerPrefs.SetInt("YatzyGameConfig.playerIcons" + i, playerIcons[i]);
        }

        PlayerPrefs.SetInt("YatzyGameConfig.networkGame", networkGame ? 1 : 0);

        // Flushes PlayerPrefs to storage right away.
        PlayerPrefs.Save();
    }
}
