/*
 * Networks one Yatzy player over Photon: each instance is tied to one PhotonView, registers a
 * player with the GUI controller on Awake, and pairs send methods with the RPC handlers that
 * receive them. Handlers do not act at once; they wrap their work in a NetworkCommand closure and
 * push it into the shared PhotonCommandQueue, where, going by the handlers' own comments, a false
 * result postpones the command and true finishes or discards it. Dice rolls and scoring choices go
 * first to the master client, which applies them and then rebroadcasts them to the others, so
 * every client follows the master's order. Every queued send carries the sender's player index and
 * a message id from a static counter shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PhotonYatzyPlayer: Photon.PunBehaviour {
	/// <summary>
	/// Static, so all players in this process share one sequence of message ids; every queued send
	/// post-increments it, so the first id sent is 0.
	/// </summary>
	private static int thisMessageId = 0;

	/// <summary>
	/// Queue entry for one received RPC: the closure to run plus the name, arrival frame, sender
	/// index and message id it was tagged with.
	/// </summary>
	public class NetworkCommandObject {
		public string name;
		public PhotonYatzyPlayer.NetworkCommand networkCommand;
		public int frame;
		public int senderId;
		public int messageId;
	}


	/// <summary>
	/// Returns true when the command is done or dropped as stale, and false when the game is not
	/// yet in a state to apply it.
	/// </summary>
	public delegate bool NetworkCommand();


	public static bool debugNetwork = false;

	public YatzyGUIController controller;
	private YatzyAI ai;
	public bool localPlayerInitialized = false;


	private YatzyPlayer yatzyPlayer;
	private YatzyGUIController guiController;
	private PhotonCommandQueue commandQueue;



	/////////////////////////////////////////////


	private void commandsAdd(string name, int senderId, int messageId, PhotonYatzyPlayer.NetworkCommand command) {
		// Stamps the closure with Time.frameCount at the moment the RPC arrived, not when it later
		// runs, then hands it to the queue.
		PhotonYatzyPlayer.NetworkCommandObject commandObject = new PhotonYatzyPlayer.NetworkCommandObject();
		commandObject.networkCommand = command;
		commandObject.name = name;
		commandObject.frame = Time.frameCount;
		commandObject.senderId = senderId;
		commandObject.messageId = messageId;
		commandQueue.AddCommand(commandObject);
	}

	/// <summary>
	/// Returns the Photon owner id of this view; chat uses this id, whereas the queued RPCs
	/// identify the sender by the controller's playerIndex.
	/// </summary>
	public int NetworkPlayerID() {
		return this.photonView.ownerId;
	}

	private void Awake() {
		// The queue is resolved first, and FindCommandQueue creates one if the scene has none, so
		// commandsAdd has a queue to add to.
		commandQueue = FindCommandQueue();

		controller = GameObject.FindObjectOfType<YatzyGUIController>();

		ai = GameObject.FindObjectOfType<YatzyAI>();
		// Needs a YatzyGUIController in the scene; the player is created as local when this view
		// is ours, with the owner's nickname and the "userid" custom property read as a string.
		yatzyPlayer = controller.CreatePlayerForNetwork(this,  photonView.isMine, photonView.owner.NickName, (string) photonView.owner.CustomProperties["userid"]);
	}

	/// <summary>
	/// Every instance gets the first PhotonCommandQueue found; only when none exists is a new
	/// GameObject named "commandQueue" created to host one, so all players feed the same queue.
	/// </summary>
	public static PhotonCommandQueue FindCommandQueue() {
		PhotonCommandQueue commandQueue = GameObject.FindObjectOfType<PhotonCommandQueue>();
		if (commandQueue == null) {
			GameObject gameObject = new GameObject("commandQueue");
			commandQueue  = gameObject.AddComponent<PhotonCommandQueue>();
		}
		return commandQueue;
	}
		
	void OnDestroy()
	{
		// Unity's bool conversion also treats a destroyed controller as false, so deregistration
		// is skipped when the controller is already gone.
		if (controller) {
			controller.DestroyNetworkPlayer(this);
		}
	}

	/////////////////////////////////////////////

	[PunRPC]
	public void RPCNotifyStartGame(int numberOfPlayers, int senderIndex, int messageId)
	{
		
		Debug.Log("#RPCRecieved# RPCNotifyStartGame("+ numberOfPlayers + "," + senderIndex + "," + messageId+")");
		MLog.Log("RPCRecieved", "RPCNotifyStartGame",  numberOfPlayers, "");
		// The restart is queued rather than run, so it is ordered with the other received
		// commands; it always returns true, and with no controller the command is simply dropped.
		commandsAdd("startgame", senderIndex, messageId, ()=>{
			
			Debug.LogWarning("Recieved RPCNotifyStartGame");


			if (controller == null) {
				return true;
			}

			controller.RestartNetworkGame(numberOfPlayers);

			return true;
		});
	}

	public void NotifyStartGame(int numberOfPlayers)
	{
		Debug.Log("#RPCSent# NotifyStartGame("+ numberOfPlayers + ")");
		MLog.Log("RPCSent", "NotifyStartGame ",   "All", numberOfPlayers,"");
		// Sent to All, so the sender restarts through its own handler as well.
		photonView.RPC("RPCNotifyStartGame", PhotonTargets.All, numberOfPlayers, controller.GetLocalPlayer().playerIndex,thisMessageId++);
	}
			
	/////////////////////////////////////////////


	public void SetLocalPlayer(YatzyPlayer player) {
		Debug.Log("Set isLocalPlayer to " + IsLocalPlayer());
		// The flag comes from photonView.isMine, i.e. whether this client owns the view.
		player.isLocalPlayer = IsLocalPlayer();
	}


	public bool IsLocalPlayer() {
		return photonView.isMine;
	}
		

	string ToStr(bool [] selectionState) {

		if (selectionState == null) {
			return "null";
		}
		string str = "[";
		foreach (bool value in selectionState) {
			// Booleans print as 1 or 0 with a trailing comma: {true,false,true} gives "[1,0,1,]".
			str += value ? 1 : 0;
			str += ",";
		}
		return str+"]";
	}

	string ToStr(int [] values) {
		
		if (values == null) {
			return "null";
		}
		string str = "[";
		foreach (int value in values) {
			// For example {3,5} gives "[3,5,]", and null gives "null".
			str += value;
			str += ",";
		}
		return str+"]";
	}

	[PunRPC]
	private void RpcRollDice(int[] diceValues, int networkPlayer, bool[] selectionState, int round, int senderIndex, int messageId)
	{
		Debug.Log("#RPCRecieved# RpcRollDice(" + ToStr(diceValues) + "," + networkPlayer + "," + ToStr(selectionState) + "," + round + "," + senderIndex + "," + messageId+")");
		MLog.Log("RPCRecieved", "RpcRollDice" + ToStr(selectionState), round, networkPlayer);
		Debug.Log("RpcRollDice " + networkPlayer + " " + PhotonNetwork.isMasterClient);

		commandsAdd("rolldice", senderIndex, messageId, ()=>{

			// Hold messages until game is on
			if ((controller.game.gameState == YatzyGameState.BeginGame)) {
				return false;
			}


			// If we have moved forward then discard rolldice events
			if (((controller.game.currentPlayerTurn > networkPlayer) && (controller.game.round == round)) ||
				(controller.game.round > round)) {
				// Example: with local round 3 and currentPlayerTurn 2, a roll for player 1 in
				// round 3 or for anyone in round 2 is discarded here, while a roll for player 3 in
				// round 3 goes on to the next checks.
				Debug.Log("#RpcRollDice# cancel roll dice due to current state is ahead");
				MLog.Log("RpcRollDice","cancel roll dice due to current state is ahead");
				return true;
			}


			// If we are beginning our turn, request dice roll and client are out of sync, queue up this event and try again
			if (controller.game.gameState != YatzyGameState.PlayerSelectionRequested &&
				controller.game.gameState != YatzyGameState.InitPlayerTurn  && 
				controller.game.gameState != YatzyGameState.DiceRollRequested && 
				controller.game.gameState != YatzyGameState.PlayerSelection) {
				// Only the four states around the start of a turn accept a roll; in any other
				// state the command stays queued.
				Debug.Log("#RpcRollDice# postpone roll dice due to state - was " + controller.game.gameState);
				MLog.Log("RpcRollDice", "postpone roll dice due to state - was " + controller.game.gameState);
				return false;
			}

			// Past the checks above, a mismatch means the roll is for a later player or round, and
			// it is consumed without being applied; e.g. local round 3 with turn 1 and a roll for
			// player 2 in round 3.
			if (controller.game.currentPlayerTurn != networkPlayer || controller.game.round != round) {
				Debug.Log("#RpcRollDice# consume roll dice due to player turn and round  " + controller.game.currentPlayerTurn + " " + networkPlayer + " " + controller.game.round + " " + round);
				MLog.Log("RpcRollDice", "consume roll dice due to player turn and round ", controller.game.currentPlayerTurn, networkPlayer, controller.game.round, round); 
				return true;
			}

			bool success = controller.StartRollDice( diceValues, networkPlayer, selectionState);
			Debug.Log("#RpcRollDice# exe StartRollDice: " + success + " is master client " + PhotonNetwork.isMasterClient);
			MLog.Log("RpcRollDice",  "exe StartRollDice: " + success + " is master client " + PhotonNetwork.isMasterClient);


			// Broadcast the event if we are the master client
			if (success && PhotonNetwork.isMasterClient) {
				// The master forwards the same dice values and round to Others only after applying
				// them itself, so a roll the master rejected is not relayed, and non-master
				// clients never rebroadcast.
				Debug.Log("#RPCSent# RpcRollDice: Others " +round + ", " + networkPlayer);
				MLog.Log("RPCSent", "RpcRollDice", "Others", round, networkPlayer);
				photonView.RPC("RpcRollDice", PhotonTargets.Others, diceValues, networkPlayer, selectionState, round, controller.GetLocalPlayer().playerIndex,thisMessageId++);
			} else {
				Debug.Log("#RpcRollDice# Skip broadcast of StartRollDiceHotseat " + success + "  PhotonNetwork.isMasterClient " + PhotonNetwork.isMasterClient + " game state " + controller.game.gameState);
				Debug.Log("Skip broadcast of StartRollDiceHotseat " + success + "  PhotonNetwork.isMasterClient " + PhotonNetwork.isMasterClient + " game state " + controller.game.gameState);

			}

			return true;
		});

	}

	/////////////////////////////////////////////
	// Send roll event to master client

	public void RollDice(int[] values, int networkPlayer, bool[] selectionState)
	{
		// Sent only to the master, which relays it through RpcRollDice; the local round is
		// attached so receivers can drop rolls from earlier rounds.
		Debug.Log("#RPCSent# RollDice(MasterClient," + controller.game.round + ", " + networkPlayer + ")");
		MLog.Log("RPCSent", "RollDice", "MasterClient", controller.game.round, networkPlayer);
		photonView.RPC("RpcRollDice", PhotonTargets.MasterClient, values, networkPlayer, selectionState, controller.game.round, controller.GetLocalPlayer().playerIndex,thisMessageId++);
	}

	/////////////////////////////////////////////

	[PunRPC]
	private void RPCSetSelected(bool[] selected, int playerId, int round, int senderIndex, int messageId)
	{
		Debug.Log("#RPCRecieved# RPCSetSelected(" + ToStr(selected) + "," + playerId + "," + round + "," + senderIndex + "," + messageId  + ")");
		MLog.Log("RPCRecieved", "RPCSetSelected", round, playerId); 
		// Selections for another player or round are dropped; in the right turn and round but
		// outside PlayerSelection the command waits; a null array is consumed without change.
		commandsAdd("setselected", senderIndex, messageId, ()=> {
			if ((controller.game.currentPlayerTurn != playerId) || (controller.game.round != round)) {
				return true;
			}

			//If we are done with the turn return
			if (controller.game.gameState != YatzyGameState.PlayerSelection) {
				return false;
			}

			if (selected == null) {
				return true;
			}

			// Copies only as many flags as both sides hold: with five dice and a three-element
			// array, only the first three dice change.
			for (int i = 0; i < controller.GetDice().Count && i < selected.Length; i++) {
				controller.GetDice()[i].Selected = selected[i];
			}
			return true;
		});
	}


	/////////////////////////////////////////////

	[PunRPC]
	private void RPCReportLog(string log, int playerid)
	{
		// Each player's reported log is saved in its own file: the player index, then MLog's export file name.
		string path = System.IO.Path.Combine(Application.persistentDataPath, playerid + "_" + MLog.log.exportPath);
		// WriteAllText replaces an earlier file from the same player, and because the report is
		// sent to All, every client keeps a copy of every reporter's log.
		System.IO.File.WriteAllText(path, log);
		Debug.Log("Saved log of player " + playerid + " to " + path);
	}

	[PunRPC]
	private void RPCRequestLog()
	{

		System.IO.StringWriter stringWriter = new System.IO.StringWriter();
		List<MLogEntry> entries = MLog.log.logEntries;
		foreach (MLogEntry entry in entries) {
			// Each entry's ToString becomes one line of the report.
			stringWriter.WriteLine(entry.ToString());
		} 





		// Do not allow loggging over 30k
		string str = stringWriter.ToString( );
		// Keeps only the newest 30000 characters: a 45000-character log is cut with
		// Substring(15000), dropping the oldest entries at the front.
		if (str.Length > 30000) {
			str = str.Substring(str.Length - 30000);
		} 
		photonView.RPC("RPCReportLog", PhotonTargets.All, str, controller.GetLocalPlayer().playerIndex);

	}

	public void RequestLog() 
	{
		// Goes to All, the requester included, and each receiver answers with RPCReportLog to All,
		// so with three players each client saves three files.
		photonView.RPC("RPCRequestLog", PhotonTargets.All);
	}

	public void DiceSelection(bool[] values,int playerId)
	{
		Debug.Log("#RPCSent# DiceSelection(" + ToStr(values) + ", " + playerId + ")");
		MLog.Log("RPCSent", "DiceSelection", "Others", controller.game.round,playerId);
		// Sent straight to Others with no relay through the master, so the sender's own handler
		// never runs for it.
		photonView.RPC("RPCSetSelected", PhotonTargets.Others, values, playerId, controller.game.round, controller.GetLocalPlayer().playerIndex,thisMessageId++);
	}

	/////////////////////////////////////////////

	[PunRPC]
	private void PRCPlayerAction(int choice, int playerIndex, int round, bool localRPC, int senderIndex, int messageId)
	{
		Debug.Log("#RPCRecieved# PRCPlayerAction(" + choice + "," + playerIndex + "," + round + "," + localRPC + "," + senderIndex + "," + messageId+")");
		MLog.Log("RPCRecieved", "PRCPlayerAction", round, playerIndex);
		NetworkCommand networkCommand = ()=>{
			// Actions for another player or round are consumed as stale rather than retried.
			if (controller.game.currentPlayerTurn != playerIndex) { 
				Debug.LogWarning("#PRCPlayerAction# guiController.game.currentPlayerTurn " + controller.game.currentPlayerTurn + " != playerIndex "+playerIndex);
				Debug.LogWarning("guiController.game.currentPlayerTurn " + controller.game.currentPlayerTurn + " != playerIndex "+playerIndex);
				MLog.Log("PRCPlayerAction", "guiController.game.currentPlayerTurn " + controller.game.currentPlayerTurn + " != playerIndex "+playerIndex);
				return true; 
			}

			if (controller.game.round != round) { 
				Debug.LogWarning("#PRCPlayerAction# guiController.game.round " + controller.game.round + " != round "+round);
				MLog.Log("PRCPlayerAction", "guiController.game.round " + controller.game.round + " != round "+round);
				return true; 
			}

			// If we haven't gotten dice values yet then wait for them
			if (((controller.game.gameState != YatzyGameState.PlayerSelection) && (controller.game.gameState != YatzyGameState.PlayerSelectionRequested))) { 
				Debug.LogWarning("#PRCPlayerAction# PRCPlayerAction postpone " + controller.game.gameState);
				MLog.Log("PRCPlayerAction", "Postpone", controller.game.gameState);
				return false;
			}

			// If we have requested the update and this is a local rpc then don't execute it yet play catch up when the master client also sends the event
			if (PhotonNetwork.isMasterClient && (controller.game.gameState == YatzyGameState.PlayerSelectionRequested) && !localRPC) {
				// localRPC is true only when the master sent the action itself (PlayerAction
				// passes isMasterClient), so while the master is in PlayerSelectionRequested an
				// action from a client is dropped, but the master's own action runs.
				Debug.LogWarning("#PRCPlayerAction# consume events from clients if the master client has requested a update " + controller.game.gameState);
				MLog.Log("PRCPlayerAction", "consume events from clients if the master client has requested a update", controller.game.gameState);
				return true;
			}

			Debug.Log("#PRCPlayerAction# DoPlayerAction");
			MLog.Log("PRCPlayerAction","DoPlayerAction");
			// The choice travels as an int and is cast back to YatzyPadRows here.
			controller.DoPlayerAction((YatzyPadRows)choice);

			if (PhotonNetwork.isMasterClient) {
				Debug.Log("#RPCSent# PRCPlayerAction(Others," + round + ", " + playerIndex + ")");
				Debug.Log("broadcast PRCPlayerAction to Others");
				MLog.Log("RPCSent", "PRCPlayerAction", "Others", round, playerIndex);
				// The relayed copy carries localRPC false; that flag is only read on the master,
				// so clients apply the relay once the turn, round and state checks pass.
				photonView.RPC("PRCPlayerAction", PhotonTargets.Others, choice, playerIndex, round, false, controller.GetLocalPlayer().playerIndex,thisMessageId++);
			}

			return true;
		};
		commandsAdd("playerAction", senderIndex, messageId,networkCommand);
	}

	public void PlayerAction(int choice,int playerIndex)
	{
		Debug.Log("#RPCSent# PlayerAction(MasterClient," + controller.game.round + ", " + playerIndex + ")");
		Debug.Log("broadcast PRCPlayerAction to MasterClient");
		MLog.Log("RPCSent", "PlayerAction", "MasterClient", controller.game.round, playerIndex);
		// localRPC is the sender's own master status, which lets the master tell its own action
		// from a client's in the PlayerSelectionRequested check.
		photonView.RPC("PRCPlayerAction", PhotonTargets.MasterClient, choice, playerIndex, controller.game.round, PhotonNetwork.isMasterClient, controller.GetLocalPlayer().playerIndex,thisMessageId++);
	}


	/////////////////////////////////////////////
	// These are debug methods call and forget...


	[PunRPC]
	public void RPCForceRefreshAll()
	{
		Debug.Log("#RPCRecieved# RPCForceRefreshAll()");
		MLog.Log("RPCRecieved", "RPCForceRefreshAll", string.Empty, String.Empty);
		// Runs at once, not through the command queue, so it is not ordered against queued
		// commands.
		controller.ForceRefreshPlayers();
	}

	public void ForceRefreshAll()
	{
		Debug.Log("#RPCSent# RPCForceRefreshAll(All)");
		MLog.Log("RPCSent", "ForceRefreshAll", "All", string.Empty, string.Empty);
		photonView.RPC("RPCForceRefreshAll", PhotonTargets.All);

	}

	/////////////////////////////////////////////

	[PunRPC]
	public void RPCSendChatMessage(int message, int playerid)
	{
		Debug.Log("#RPCRecieved# RPCSendChatMessage("+ message + "," + playerid +")");
		MLog.Log("RPCRecieved", "RPCSendChatMessage", message, playerid);
		// The chat message travels as its enum's int value and is cast back here; the sender is
		// identified by its Photon owner id, not its playerIndex.
		ChatMessage chatMessage = (ChatMessage) message;
		controller.ReceivedChatMessage(chatMessage, new PlayerID(playerid));
	}

	public void SendChatMessage(ChatMessage message)
	{
		Debug.Log("#RPCSent# SendChatMessage(" + message + ")");
		MLog.Log("RPCSent", "SendChatMessage", "All", message, NetworkPlayerID());
		photonView.RPC("RPCSendChatMessage", PhotonTargets.All, (int) message, NetworkPlayerID());
	}

	/////////////////////////////////////////////


	[PunRPC]
	public void RPCForceRefreshPlayers(int senderIndex, int messageId)
	{
		Debug.Log("#RPCRecieved# RPCForceRefreshPlayers(" + senderIndex + "," + messageId +")");
		MLog.Log("RPCRecieved", "RPCForceRefreshPlayers", string.Empty, string.Empty);
		NetworkCommand networkCommand = ()=>{
			// The lobby manager is looked up when the command runs, not when the RPC arrives.
			Photon.PhotonYatzyLobbyManager lobbyManager = GameObject.FindObjectOfType<Photon.PhotonYatzyLobbyManager>();
			lobbyManager.RefreshPlayerList();

			return true;
		};
		commandsAdd("forceRefreshPlayers", senderIndex, messageId,networkCommand);
	}

	public void ForceRefreshPlayers()
	{
		// The log prints thisMessageId before the increment, which is the id actually sent.
		Debug.Log("#RPCSent# ForceRefreshPlayers(" + PhotonTargets.All + "," + controller.GetLocalPlayer().playerIndex + "," + thisMessageId + ")");
		MLog.Log("RPCSent", "ForceRefreshPlayers", "All", string.Empty, string.Empty);
		photonView.RPC("RPCForceRefreshPlayers", PhotonTargets.All, controller.GetLocalPlayer().playerIndex,thisMessageId++);
	}
}
