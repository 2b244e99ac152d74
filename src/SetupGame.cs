/*
 * Drives the game setup screen. Start restores saved choices from the shared YatzyGameConfig into
 * the toggle rows and player fields, and the rows' onChange events run UpdateGameType,
 * NumberOfPlayersChanged and RoomTypeChanged, which show the online or offline settings and the
 * private room name field with short fades. StartGame writes the choices back through SaveGame,
 * then either loads the game scene at once or, for an online game with no sign-in and no online
 * name, asks SocialLogin to authenticate. Update handles each sign-in outcome once, checks
 * reachability every 30 frames and slides offsetParent while a text field has focus.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class SetupGame : MonoBehaviour
{
    public GameObject messageObject;
    public Text messageText;
    public GameObject copyMessageObject;
    public Text copyMessageLabel;
    public Text copyButtonLabel;
    public Button copyButton;
    public ToggleButtonImg rules;
    public ToggleButtonImg diceButton;
    public ToggleButtonImg gameTypeButton;
    public Text playersText;
    public ToggleButtonImg playersButton;
    public ToggleButtonImg roomTypeButton;
    public InputField privateRoomName;
    public Button startButton;
    public Button authenticatingButton;
    public Text errorMessage;
    /// <summary>
    /// Vertical anchored position, in canvas units, that AnimateOffsetTo moves offsetParent to
    /// while a name or room field has focus; with no focus the target is 0.
    /// </summary>
    public float offset = 400;

    public RectTransform offsetParent;

    public RectTransform[] players;
    /// <summary>
    /// Built in Start with four slots, one per entry of players; Update and AnimatePlayerIcon read
    /// it, so both rely on Start having run.
    /// </summary>
    private InputField[] playerNames;
    public InputField playerNamesOnline;
    public ImageToggle playerNamesOnlineImage;

    public CanvasGroup onlineSettings;
    public CanvasGroup offlineSettings;
    public CanvasGroup roomnameCanvasGroup;

    private YatzyGameConfig config;

    private SocialLogin socialLogin;
    /// <summary>
    /// Set by an online StartGame and cleared when sign-in fails or the room name is rejected;
    /// while set, a later successful sign-in starts the game and UpdateGameType shows the
    /// authenticating button instead of the start button.
    /// </summary>
    private bool startPressed; 

    public bool networkOk = false;
    public bool socialNetworkFail = false;
    public GameObject rulesPopup;
    public string SetupGame_NoInternetConnectionMsg = "No internet connection. Only hotseat available.";

    public string SetupGame_room_copy_to_clipboard_popup = "The room name has been copied to the clipboard. You can now send it to friends from your favorite app.";
    public string SetupGame_room_name_error_popup = "You must write a secret word between 6-10 characters.";

    public string SetupGame_room_name_copy_message = "{username} want to play online Yatzy with you using the secret word '{secretword}'. Read more about how to play Yatzy at http://www.dice-rules.example.";

    public string SetupGame_copy_button = "Copy to clipboard";
    public string SetupGame_copy_confirm_button = "Copied to clipboard ✔";

    /// <summary>
    /// Lets Update handle each Fail or Success status once; every Authenticate call in this class
    /// resets it to false first.
    /// </summary>
    private bool socialAuthRunOnce;
    /// <summary>
    /// Earliest time an online start may go ahead after sign-in: StartGame sets it to the press
    /// time plus startTimeDelay, 0.35 seconds.
    /// </summary>
    private float startTime;
    const float startTimeDelay = 0.35f;

    private void PlayerAuthenticateFailed(SocialLogin sociallogin)
    {
        socialNetworkFail = true;
        // A failed sign-in ends the pressed start, so a later sign-in does not start the game.
        startPressed = false;

        playerNamesOnline.transform.parent.GetComponentInChildren<YatzyPlayerToggle>().UpdatePlayerName(false);
        startButton.interactable = true;
        startButton.gameObject.SetActive(true);
        authenticatingButton.gameObject.SetActive(false);

    }



    /// <summary>
    /// Waits the rest of startTimeDelay before starting, so a quick sign-in does not cut the
    /// authenticating button's display short.
    /// </summary>
    IEnumerator StartDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        DoStartGame();
    }

    private void PlayerAuthenticateSucceeded(SocialLogin sociallogin)
    {
        Debug.Log("Set playerNamesOnline to " + socialLogin.loginName + " " + (sociallogin == socialLogin));
        playerNamesOnline.text = socialLogin.loginName;

        if (startPressed)
        {
            // Time left until startTime; e.g. a press at 10.0 gives startTime 10.35, so success at
            // 10.1 waits 0.25 seconds, while success after 10.35 starts at once.
            float diff = startTime - Time.time;
			if (diff <= 0)
				DoStartGame ();
			else {
                StartCoroutine(StartDelayed(diff));
			}
				
        }
    }


    /// <summary>
    /// Mode the settings panels were last faded to; UpdateGameType compares it with the toggle to
    /// decide whether a new fade is needed.
    /// </summary>
    private bool networkGame;

    /// <summary>
    /// Returns the value cached by the last CheckNetwork, without querying reachability again.
    /// </summary>
    bool HasNetwork ()
	{
		return networkOk;
	}

	/// <summary>
	/// Refreshes networkOk and returns true only when it flipped, e.g. reachable before and
	/// NotReachable now, so Update reacts to a change rather than to every poll.
	/// </summary>
	bool CheckNetwork ()
	{
        bool oldValue = networkOk;
		networkOk = !(Application.internetReachability == NetworkReachability.NotReachable);
		return (networkOk != oldValue);
	}

    /// <summary>
    /// Registers the row listeners before Start sets the rows' indexes, so those SetSelectedIndex
    /// calls already run the handlers.
    /// </summary>
    private void Awake()
    {
        socialAuthRunOnce = false;

        CheckNetwork();
        config = YatzyGameConfig.LazyInstantiate();

        networkGame = config.networkGame;

        socialLogin = SocialLogin.GetSocialLogin();
        gameTypeButton.onChange.AddListener(UpdateGameType);
        playersButton.onChange.AddListener(NumberOfPlayersChanged);
        roomTypeButton.onChange.AddListener(RoomTypeChanged);

        errorMessage.gameObject.SetActive(false);

    }

    void RoomTypeChanged() {
        // Stops a fade still running, so the older one cannot write the alpha last.
        if (fadeRoomNameCo != null)
        {
            StopCoroutine(fadeRoomNameCo);
        }
        fadeRoomNameCo = StartCoroutine(FadeRoomName(roomTypeButton.selectedIndex == 1));
    }

    void Start()
    {

        config.LoadConfig();
        // Kept false while the SetSelectedIndex calls below fire UpdateGameType through onChange,
        // so no avatar animation starts before playerNames is built.
        animatePlayerIcon = false;

        // Selects the online avatar whose sprite name was saved; if no name matches, the image
        // stays as it is.
        for (int i = 0; i < playerNamesOnlineImage.sprites.Length; i++)
        {
            if (playerNamesOnlineImage.sprites[i].name == config.onlinePlayerSprites)
            {
                playerNamesOnlineImage.SetCurrentImage(i);
                break;
            }
        }
        privateRoomName.text = config.privateRoomName;


        // US maps to index 1 and any other saved rule, DebugGame included, to index 0; five dice
        // and online play both sit at index 0, and a player count of 3 becomes index 2.
        rules.SetSelectedIndex(config.rules == YatzyGameRules.US ? 1 : 0);
        diceButton.SetSelectedIndex(config.isFiveDiceGame ? 0 : 1);
        gameTypeButton.SetSelectedIndex(config.networkGame ? 0 : 1);
        playersButton.SetSelectedIndex(config.numberOfPlayers - 1);
        roomTypeButton.SetSelectedIndex(config.privateRoom ? 1 : 0);

        // Always four slots, filled for each entry of players, since Update reads indexes 0 to 3.
        playerNames = new InputField[4];
        for (int i = 0; i < players.Length; i++)
        {
            playerNames[i] = players[i].GetComponentInChildren<InputField>(true);
            ImageToggle toggle = players[i].GetComponentInChildren<ImageToggle>(true);
            toggle.SetCurrentImage(config.playerIcons[i]);

            YatzyPlayerToggle playerToggle = players[i].GetComponentInChildren<YatzyPlayerToggle>(true);
            playerToggle.UpdatePlayerName(false);
        }

        // The online avatar animation is offered only until DoStartGame has recorded a first
        // online start in PlayerPrefs.
        animatePlayerIcon = PlayerPrefs.GetInt(KEY_NETWORKLOGIN_SUCCESS, 0) == 0;
        // The init call forces the panel fade and the player list even when the mode has not
        // changed.
        UpdateGameType(true);
        RoomTypeChanged();

        // Signs in at once when SocialLogin's stored flag is 1; Update picks up the result.
        if (PlayerPrefs.GetInt(SocialLogin.PlayerPrefsKey, 0) == 1) {
            socialAuthRunOnce = false;
            socialLogin.Authenticate();
        }

        if (socialLogin.loginSuccesful)
        {
            playerNamesOnline.text = socialLogin.loginName;
        }
    }

    /// <summary>
    /// Stops any fade, slide, delayed start or avatar animation still running on this component.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();    
    }

    public void NumberOfPlayersChanged() {
        NumberOfPlayersChanged(false);
    }

    private Coroutine fadeCanvasGroupCo;

    /// <summary>
    /// Makes only the chosen panel interactable at once, sets both alphas to 0, then fades the
    /// chosen one in: online over 0.2 seconds, offline over 0.05. For offline, val runs from 1 to
    /// 0, so 1 - val still rises from 0 to 1. The final alphas are set after the loop because the
    /// last frame can stop short of the end.
    /// </summary>
    IEnumerator FadeCanvasGroup(bool offline)
    {
        bool online = !offline;
        float from = online ? 0 : 1;
        float to = online ? 1 : 0;
        float time = online ? 0.2f : 0.05f;

        onlineSettings.interactable = online;
        onlineSettings.blocksRaycasts = online;
        offlineSettings.interactable = !online;
        offlineSettings.blocksRaycasts = !online;

        onlineSettings.alpha = 0;
        offlineSettings.alpha = 0;

        for (float t = Time.deltaTime; t < time; t+= Time.deltaTime) {
            float val = Mathf.Lerp(from, to, t/time);

            if (online)
            {
                onlineSettings.alpha = val;
            }
            else
            {
                offlineSettings.alpha = 1 - val;
            }
            yield return null;
        }

        onlineSettings.alpha = to;
        offlineSettings.alpha = 1 - to;
        yield return null;
        fadeCanvasGroupCo = null;
    }

    /// <summary>
    /// Shows the first n player rows, n being the row index plus one, and fills any blank name,
    /// hidden rows included, with the standard name stored for that player and its current icon; an
    /// icon index outside that list falls back to 0 with a warning.
    /// </summary>
    public void NumberOfPlayersChanged(bool init)
    {
        int n = playersButton.selectedIndex + 1;
        for (int i = 0; i < 4; i++)
        {
            players[i].gameObject.SetActive(i < n);
            var imageToggle = players[i].GetComponentInChildren<ImageToggle>(true);

          
                
			if (players[i].GetComponentInChildren<InputField> (true).text.Trim ().Length == 0) {
				int imgId = imageToggle.CurrentImage ();
				if (imgId >= config.playerNamesStandard [i].Length || imgId < 0) {
					Debug.LogWarning ("imgId " + imgId + " player " + i);
					imgId = 0;
				}
				players [i].GetComponentInChildren<InputField> (true).text = config.playerNamesStandard [i] [imgId];
			}
        }

    }

    public void UpdateGameType()
    {
        UpdateGameType(false);
    }

    /// <summary>
    /// Trims the room name and writes it back only when trimming changed it. A name of 6 to 10
    /// characters after trimming replaces {secretword}, the online name replaces {username}, and
    /// the message is copied with UniClipboard; e.g. 'abc' opens the error popup and hides the copy
    /// popup instead.
    /// </summary>
    public void DoCopy()
    {
        string roomname = privateRoomName.text.Trim();

        if (roomname.Length != privateRoomName.text.Length)
        {
            privateRoomName.text = roomname;
        }

        if (roomname.Length < 6 || roomname.Length > 10)
        {
            messageText.text = SetupGame_room_name_error_popup;
            

            copyButtonLabel.GetComponentInParent<Button>().interactable = true;

            messageObject.SetActive(true);
            copyMessageObject.SetActive(false);
        }
        else
        {
            string message = SetupGame_room_name_copy_message;
            message = message.Replace("{username}", playerNamesOnline.text);
            message = message.Replace("{secretword}", roomname);
            UniClipboard.SetText(message);
            copyButtonLabel.text = SetupGame_copy_confirm_button;
            copyButton.interactable = true;
        }

    }

    /// <summary>
    /// Opens the copy popup with the button label reset, so the confirmation text from an earlier
    /// DoCopy is not shown again.
    /// </summary>
    public void CopyOnlineRoom()
    {
        
        copyMessageLabel.text = SetupGame_room_copy_to_clipboard_popup;
        copyButtonLabel.text = SetupGame_copy_button;
        copyButton.interactable = true;
        copyMessageObject.SetActive(true);
        
    }

    private Coroutine fadeRoomNameCo;

    /// <summary>
    /// Sets interactivity at once and fades the room name group: in to alpha 1 over 0.2 seconds
    /// when the private room is chosen, out to 0 over 0.05 seconds otherwise.
    /// </summary>
    IEnumerator FadeRoomName(bool enable)
    {
        float from = enable ? 0 : 1;
        float to = enable ? 1 : 0;
        float time = enable ? 0.2f : 0.05f;

        roomnameCanvasGroup.interactable = enable;
        roomnameCanvasGroup.blocksRaycasts = enable;

        for (float t = Time.deltaTime; t < time; t += Time.deltaTime)
        {
            float val = Mathf.Lerp(from, to, t / time);

            roomnameCanvasGroup.alpha = val;
            
            yield return null;
        }

        roomnameCanvasGroup.alpha = to;

        yield return null;
        fadeRoomNameCo = null;
    }

    /// <summary>
    /// Applies the game type row: an online choice without a sign-in starts authentication, and the
    /// start area then shows the no-internet message, the authenticating button or the start
    /// button.
    /// </summary>
    public void UpdateGameType(bool init)
    {
        bool offlineGame = IsOfflineGame();

        if (!offlineGame)
        {
            Debug.LogWarning("UpdateGameType init " + init + " socialAuthRunOnce " + socialAuthRunOnce);
            if (!socialLogin.loginSuccesful)
            {
                
                {
                    // Clearing the flag lets Update report the outcome of this new Authenticate
                    // call.
                    socialAuthRunOnce = false;
                    socialLogin.Authenticate();

                }
            }
            

            
        }

        startButton.interactable = true;

        if (init)
        {
            // On init the fade below always starts, and StartCoroutine runs its first step at
            // once, which sets these flags and the alpha again for the chosen mode.
            onlineSettings.interactable = offlineGame;
            onlineSettings.blocksRaycasts = offlineGame;
            onlineSettings.alpha = offlineGame ? 1 : 0;
        }

        bool noNetwork = !HasNetwork();
        
        // Online play without reachability hides both buttons and shows the message; hotseat still
        // works without a network.
        if (noNetwork && !offlineGame)
        {
            
            startButton.gameObject.SetActive(false);
            authenticatingButton.gameObject.SetActive(false);
            errorMessage.gameObject.SetActive(true);
            errorMessage.text = SetupGame_NoInternetConnectionMsg;
        }
        else
        {
            // During an online start that waits on sign-in, the authenticating button stays in
            // place of the start button.
            if (startPressed && ! offlineGame)
            {
                authenticatingButton.gameObject.SetActive(true);

            }
            else
            {
                startButton.gameObject.SetActive(true);
            }
            errorMessage.gameObject.SetActive(false);
        }

        // True when the toggle no longer matches the last faded mode; e.g. networkGame true with
        // the offline tab chosen gives false != true, so a fade runs.
        bool needUpdateFade = !networkGame != offlineGame;
        if (init || needUpdateFade)
        {
            networkGame = !offlineGame;
            Debug.Log("Set networkgame " + networkGame);
            if (fadeCanvasGroupCo != null)
            {
                StopCoroutine(fadeCanvasGroupCo);    
            }
            fadeCanvasGroupCo = StartCoroutine(FadeCanvasGroup(offlineGame));
        }
        NumberOfPlayersChanged(init);

        

        // The avatar animation runs at most once per screen, since the flag is cleared as it
        // starts, and is cancelled when hotseat is chosen.
        if (!offlineGame && animatePlayerIcon) {
            animatePlayerIcon = false;
            animatePlayerIconAnimation = StartCoroutine(AnimatePlayerIcon());  
        }

        if (offlineGame)
        {
            CancelAnimatePlayerIcon();
        }

        // Updates the canvas layout in this frame, after rows and buttons were shown or hidden.
        Canvas.ForceUpdateCanvases();

    }


    private Coroutine animatePlayerIconAnimation = null;
    private bool animatePlayerIcon = false;

    /// <summary>
    /// Changes the online avatar 6 to 11 times, as integer Random.Range excludes 12, one step per
    /// 0.6 seconds. Steps count only while the first player name field is active, so the coroutine
    /// keeps waiting until enough changes have been made.
    /// </summary>
    IEnumerator AnimatePlayerIcon () {

        int rand = UnityEngine.Random.Range(6, 12);
        for (int i = 0; i < rand;) {

            if (playerNames[0] != null && playerNames[0].IsActive())
            {
                if (playerNamesOnlineImage != null)
                {
                    playerNamesOnlineImage.ChangeImage();
                    i++;
                }
                else
                {
                    Debug.LogWarning("Cannot find ImageToggle on ", playerNames[0]);
                }

            }

            yield return new WaitForSeconds(0.6f);
        }
                
        yield return null;
    }

    /// <summary>
    /// Does nothing when no animation is running.
    /// </summary>
    public void CancelAnimatePlayerIcon () {

        if (animatePlayerIconAnimation != null) {
            StopCoroutine (animatePlayerIconAnimation);
            animatePlayerIconAnimation = null;
        }
    }

    //Returns true if the game is an offline game (toggle bar is on second mode)
    private bool IsOfflineGame()
    {
        return gameTypeButton.selectedIndex >= 1;
    }




    /// <summary>
    /// Saves first and stops if the private room name is rejected. Online, it hides the start
    /// button, starts the authenticating countdown and records startTime; the game starts at once
    /// when signed in or when an online name is typed, otherwise after sign-in through Update and
    /// PlayerAuthenticateSucceeded.
    /// </summary>
    public void StartGame()
    {
        bool savedOk = SaveGame(true);

        if (!savedOk)
        {
            return;
        }

        if (!IsOfflineGame())
        {


            startButton.interactable = false;
            startButton.gameObject.SetActive(false);
            authenticatingButton.gameObject.SetActive(true);
            authenticatingButton.GetComponentInChildren<CountDownTimer>().Animate(0);
            startTime = Time.time + startTimeDelay;

            startPressed = true;

            bool hasOnlineName = (playerNamesOnline.text.Length > 0);

            if (socialLogin.loginSuccesful || hasOnlineName)
            {
                DoStartGame();
            }
            else
            {
                socialAuthRunOnce = false;
                socialLogin.Authenticate();
            }
            
        }
        else
        {
            DoStartGame();
        }
    }

    /// <summary>
    /// PlayerPrefs key set to 1 by the first online start; Start reads it to decide on the avatar
    /// animation.
    /// </summary>
    private const string KEY_NETWORKLOGIN_SUCCESS = "NetworkLoginSuccess"; 

    /// <summary>
    /// Leaves any Photon room and lobby from an earlier session before the game scene loads, and
    /// goes through the ad controller when one exists, passing it the scene name; without one the
    /// scene loads directly.
    /// </summary>
    private void DoStartGame()
    {
        if (config.networkGame && PlayerPrefs.GetInt(KEY_NETWORKLOGIN_SUCCESS, 0) == 0)
        {
            PlayerPrefs.SetInt(KEY_NETWORKLOGIN_SUCCESS, 1);
            PlayerPrefs.Save();
        }

        if (PhotonNetwork.connectedAndReady)
        {
            if (PhotonNetwork.room != null)
            {
                PhotonNetwork.LeaveRoom();
            }
            if (PhotonNetwork.insideLobby)
            {
                PhotonNetwork.LeaveLobby();
            }
        }


        GUIAdController ad = GameObject.FindObjectOfType<GUIAdController>();
        if (ad != null)
        {
            ad.StartShowAdd("YatzyGame");
        }
        else
        {
            FindObjectOfType<YatzySceneLoader>().LoadScene("YatzyGame");
        }
    }

    /// <summary>
    /// Copies the screen's choices into config and saves it; returns false only when verify is true
    /// and an online private room name is not 6 to 10 characters after trimming. With verify false,
    /// such a name is saved anyway.
    /// </summary>
    private bool SaveGame(bool verify = true)
    {
        config.networkGame = ! IsOfflineGame();

        bool privateRoom = roomTypeButton.selectedIndex == 1;

        privateRoomName.text = privateRoomName.text.Trim();
        string roomName = privateRoomName.text;

        if (privateRoom && config.networkGame) {
            if (roomName.Length < 6 || roomName.Length > 10) {
                if (verify)
                {
                    messageText.text = SetupGame_room_name_error_popup;
                    messageObject.SetActive(true);
                    startPressed = false;
                    return false;
                }
            }
        }

        config.privateRoom = privateRoom;
        config.privateRoomName = roomName;
        
        // Index 1 gives US and 0 gives EasyVersion; index 2 is overwritten below.
        config.rules = rules.selectedIndex == 1 ?  YatzyGameRules.US : YatzyGameRules.EasyVersion;
        // In the game we have a debug screen that can be activated from third rule
        if(rules.selectedIndex==2){
            config.rules = YatzyGameRules.DebugGame; 
		}
        
        config.isFiveDiceGame = diceButton.selectedIndex == 0;

        // playerSprites is recreated at the player count on every save and is filled only for
        // hotseat.
        int nPlayers = playersButton.selectedIndex + 1;
        config.numberOfPlayers = nPlayers;
        config.playerSprites = new Sprite[nPlayers];

        if (config.networkGame)
        {
            config.onlinePlayerSprites = playerNamesOnlineImage.CurrentSprite().name;
            config.onlinePlayerName = playerNamesOnline.text;
        }
        else
        {
            for (int i = 0; i < nPlayers; i++)
            {
                ImageToggle imgToggle = players[i].GetComponentInChildren<ImageToggle>();
                // Icon indexes 2 and up mark a computer player; e.g. icon 3 gives Computer and
                // icon 1 Human.
                bool autoPlayer = imgToggle.CurrentImage() >= 2;
                config.players[i] = autoPlayer ? YatzyPlayerType.Computer : YatzyPlayerType.Human;
                string text = playerNames[i].text;
                // A non-blank name is stored as typed, and also as the standard name for this
                // player and icon, so NumberOfPlayersChanged offers it again when the field is
                // empty.
                if (text.Trim().Length > 0)
                {
                    config.playerNames[i] = text;
                    config.playerNamesStandard[i][imgToggle.CurrentImage()] = text;
                }
                config.playerIcons[i] = imgToggle.CurrentImage();
                config.playerSprites[i] = imgToggle.CurrentSprite();
            }
        }

        config.SaveConfig();
        return true;
    }
    // Update is called once per frame

    void Update()
    {

        // Both outcomes leave the status set on later frames, so socialAuthRunOnce stops a
        // finished sign-in from being handled again.
        if (socialLogin.status == SocialLoginStatus.Fail || socialLogin.status == SocialLoginStatus.Success)
        {
            if (!socialAuthRunOnce)
            {
                socialAuthRunOnce = true;

                if (socialLogin.status == SocialLoginStatus.Fail)
                {
                    Debug.Log("Login failed");
                    PlayerAuthenticateFailed(socialLogin);
                    playerNamesOnline.transform.parent.GetComponentInChildren<YatzyPlayerToggle>().UpdatePlayerName(false);
                    startButton.interactable = true;
                    startButton.gameObject.SetActive(true);
                    authenticatingButton.gameObject.SetActive(false);

                }
                else
                {
                    Debug.Log("Login succeeded");
                    PlayerAuthenticateSucceeded(socialLogin);
                }
            }
        }

        // Reachability is polled every 30th frame; only a change reruns UpdateGameType to show or
        // hide the no-internet message.
        if (Time.frameCount % 30 == 0)
        {
            bool networkStatusChanged = CheckNetwork();
            if (networkStatusChanged)
            {
                UpdateGameType();
            }
        }


        // Any active, focused name field or room field raises the panel by offset; a new animation
        // starts only when the target differs from the last one requested.
        bool active = false;

        for (int i = 0; i < 4; i++)
        {
            active |= (playerNames[i].IsActive() && playerNames[i].isFocused);
        }

        active |= (privateRoomName.IsActive() && privateRoomName.isFocused);
        float target = active ? offset : 0;
        if (!Mathf.Approximately(target, this.target))
        {
            if (currentOffsetAnimation != null)
            {
                StopCoroutine(currentOffsetAnimation);
            }
            this.target = target;
            currentOffsetAnimation = StartCoroutine(AnimateOffsetTo(target));
        }

    }

    /// <summary>
    /// Last offset requested in Update, so one animation starts per change rather than each frame.
    /// </summary>
    private float target;
    private Coroutine currentOffsetAnimation;

    /// <summary>
    /// Waits 0.2 seconds, hides the AvatarArrow images, eases offsetParent's y from its current
    /// value to target with SmoothStep over 0.2 seconds, x held at 0, then snaps to target. The
    /// arrows come back only when the panel returns to 0; a run stopped after hiding them leaves
    /// them hidden until a later run ends.
    /// </summary>
    IEnumerator AnimateOffsetTo(float target)
    {
        yield return new WaitForSeconds(0.2f);

        // hide all gameobjects tagged avatarArrow
        GameObject[] avatarArrows = GameObject.FindGameObjectsWithTag("AvatarArrow");
        if (avatarArrows != null) {
            foreach (GameObject elem in avatarArrows) {
                Image image = elem.GetComponent<Image>();
                image.enabled = false;
            }
        }

        float from = 0.0f;
        if (offsetParent != null)
        {   
            from = offsetParent.anchoredPosition.y;
        }
        float time = Time.deltaTime;
        float totalTime = 0.2f;


        while (time < totalTime)
        {
            if (offsetParent != null)
            {
                offsetParent.anchoredPosition = new Vector2(0, Mathf.SmoothStep(from, target, time / totalTime));
            }
            yield return null;
            time += Time.deltaTime;
        }
        if (offsetParent != null)
        {
            offsetParent.anchoredPosition = new Vector2(0, target);
        }
        currentOffsetAnimation = null;


        // show all gameobjects tagged avatarArrow
        if (avatarArrows != null) {
            foreach (GameObject elem in avatarArrows) {
                Image image = elem.GetComponent<Image>();
                image.enabled = (target == 0.0f);
            }
        }
    }
    

    public void ShowRules()
    {
        rulesPopup.SetActive(true);
    }
    /// <summary>
    /// Closes the rules popup and both message popups together.
    /// </summary>
    public void HideRules()
    {
        rulesPopup.SetActive(false);
        messageObject.SetActive(false);
        copyMessageObject.SetActive(false);
    }

    /// <summary>
    /// When this is the only loaded scene, the choices are saved without the room name check before
    /// the scene is popped.
    /// </summary>
    public void Back()
    {
        YatzySceneLoader loader = FindObjectOfType<YatzySceneLoader>();

        if (loader.GetLoadedScenesCount() == 1)
        {
            // if we want to be able to go back to the game state
            SaveGame(false);
        }

        FindObjectOfType<YatzySceneLoader>().PopScene();
    }
}
