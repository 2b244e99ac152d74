// Stand-in for PUN classic's PhotonNetwork: one client in process; the "server" (its rooms) is static state here.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static float BackgroundTimeout = 60f;

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, "");
    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
    public static bool connected { get; private set; }
    public static bool connecting { get; private set; }
    public static bool connectedAndReady { get { return connected; } }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static bool isMasterClient { get { return room != null && room.masterId == player.ID; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }

    // Stand-in only: every RPC this client sent, as "Method Target" (tests read what reached the others).
    public static readonly List<string> StandInRPCLog = new List<string>();

    static readonly List<Room> rooms = new List<Room>();
    static readonly List<PhotonView> instantiated = new List<PhotonView>();
    static int connectAttempt, roomCounter, lastViewNumber;

    // Connects on the next frame, then OnConnectedToMaster (or, with autoJoinLobby, joins the lobby: OnJoinedLobby).
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting)
        {
            Debug.LogWarning("[photon] ConnectUsingSettings: already connected or connecting");
            return false;
        }
        connecting = true;
        int attempt = ++connectAttempt;
        Debug.Log("[photon] connecting (version " + gameVersion + ")");
        Engine.NextFrame(() =>
        {
            if (attempt != connectAttempt || !connecting)
                return;
            connecting = false;
            connected = true;
            Debug.Log("[photon] connected to master");
            if (autoJoinLobby)
            {
                insideLobby = true;
                Broadcast("OnJoinedLobby", new object[0]);
            }
            else
                Broadcast("OnConnectedToMaster", new object[0]);
        });
        return true;
    }

    // Leaves the room (its network objects are destroyed) and calls OnDisconnectedFromPhoton at once.
    public static void Disconnect()
    {
        if (!connected && !connecting)
            return;
        connectAttempt++;
        if (room != null)
            LeaveRoomOnServer();
        connected = connecting = insideLobby = false;
        Debug.Log("[photon] disconnected");
        Broadcast("OnDisconnectedFromPhoton", new object[0]);
    }

    // Leaves the room (OnLeftRoom), then, back on the master server, calls OnConnectedToMaster on the next frame.
    public static bool LeaveRoom()
    {
        if (room == null)
        {
            Debug.LogWarning("[photon] LeaveRoom: not in a room");
            return false;
        }
        LeaveRoomOnServer();
        Broadcast("OnLeftRoom", new object[0]);
        int attempt = connectAttempt;
        Engine.NextFrame(() =>
        {
            if (attempt == connectAttempt && connected && room == null)
                Broadcast("OnConnectedToMaster", new object[0]);
        });
        return true;
    }

    public static bool LeaveLobby()
    {
        if (!insideLobby)
            return false;
        insideLobby = false;
        return true;
    }

    // Joins the first open, visible, not full room whose lobby-listed properties hold the expected values
    // (and whose MaxPlayers matches, unless 0); none -> OnPhotonRandomJoinFailed.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!connected || room != null)
        {
            Debug.LogError("[photon] JoinRandomRoom: not connected to the master server or already in a room");
            return false;
        }
        foreach (Room r in rooms)
        {
            if (!r.IsOpen || !r.IsVisible || r.IsFull || (expectedMaxPlayers != 0 && r.maxPlayers != expectedMaxPlayers))
                continue;
            bool fits = true;
            if (expectedCustomRoomProperties != null)
                foreach (var e in expectedCustomRoomProperties)
                    if (Array.IndexOf(r.lobbyProperties, e.Key as string) < 0 || !Equals(r.properties[e.Key], e.Value))
                        fits = false;
            if (!fits)
                continue;
            JoinOnServer(r, player);
            room = r;
            insideLobby = false;
            Debug.Log("[photon] joined room " + r.name + " as " + player);
            Broadcast("OnJoinedRoom", new object[0]);
            return true;
        }
        Debug.Log("[photon] JoinRandomRoom: no room matches");
        Broadcast("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
        return true;
    }

    // Makes a room on the server (a name is made up when null); this client joins it as master.
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || room != null)
        {
            Debug.LogError("[photon] CreateRoom: not connected to the master server or already in a room");
            return false;
        }
        if (roomName != null && rooms.Exists(r => r.name == roomName))
        {
            Debug.Log("[photon] CreateRoom: a room named " + roomName + " exists");
            Broadcast("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with the specified id already exist." } });
            return false;
        }
        room = CreateRoomOnServer(roomName, roomOptions, player);
        insideLobby = false;
        Debug.Log("[photon] created room " + room.name + " as " + player);
        Broadcast("OnCreatedRoom", new object[0]);
        Broadcast("OnJoinedRoom", new object[0]);
        return true;
    }

    // Makes the prefab that Resources serves under that name; its PhotonView(s) get a view ID and this player as owner.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (room == null)
        {
            Debug.LogError("[photon] Instantiate " + prefabName + ": not in a room");
            return null;
        }
        return InstantiateFor(player, prefabName, position, rotation);
    }

    // ---- stand-in only (tests): other clients, which run no code here ----

    // Another client joins this client's room (OnPhotonPlayerConnected), with the properties it set before
    // joining. With createRoom, it instead creates a new room on the server (as its master) that this client
    // can then find. Returns null when the room refuses the join (closed or full).
    public static PhotonPlayer StandInAddRemotePlayer(string name, Hashtable properties = null, RoomOptions createRoom = null)
    {
        PhotonPlayer p = new PhotonPlayer(false, -1, name);
        if (properties != null)
            foreach (var e in properties)
                if (e.Value != null)
                    p.CustomProperties[e.Key] = e.Value;
        if (createRoom != null)
        {
            Room r = CreateRoomOnServer(null, createRoom, p);
            Debug.Log("[photon] remote " + p + " created room " + r.name);
            return p;
        }
        if (room == null || !room.IsOpen || room.IsFull)
        {
            Debug.LogWarning("[photon] remote " + name + " cannot join: " + (room == null ? "no room" : "room closed or full"));
            return null;
        }
        JoinOnServer(room, p);
        Debug.Log("[photon] remote " + p + " joined room " + room.name);
        Broadcast("OnPhotonPlayerConnected", new object[] { p });
        return p;
    }

    // A remote client leaves: its objects are destroyed, OnPhotonPlayerDisconnected, and the master
    // passes to the lowest remaining ID when it was the master.
    public static void StandInRemoveRemotePlayer(PhotonPlayer remote)
    {
        Room r = rooms.Find(x => x.players.Contains(remote));
        if (remote == null || remote.isLocal || r == null)
            return;
        PhotonPlayer newMaster = LeaveOnServer(r, remote);
        Debug.Log("[photon] remote " + remote + " left room " + r.name);
        if (r != room)
            return;
        foreach (PhotonView v in instantiated.ToArray())
        {
            if (v != null && v.ownerId == remote.ID)
            {
                instantiated.Remove(v);
                Object.Destroy(v.gameObject);
            }
        }
        Broadcast("OnPhotonPlayerDisconnected", new object[] { remote });
        if (newMaster != null)
            Broadcast("OnMasterClientSwitched", new object[] { newMaster });
    }

    // A remote client in this room instantiates a prefab (this client gets its copy; isMine false).
    public static GameObject StandInRemoteInstantiate(PhotonPlayer remote, string prefabName)
    {
        if (room == null || remote == null || !room.players.Contains(remote))
        {
            Debug.LogError("[photon] StandInRemoteInstantiate: the player is not in this client's room");
            return null;
        }
        return InstantiateFor(remote, prefabName, Vector3.zero, Quaternion.identity);
    }

    // An RPC from a remote client reaches this client: runs the [PunRPC] method on the view's object.
    public static void StandInRemoteRPC(PhotonView view, PhotonPlayer sender, string methodName, params object[] args)
    {
        if (room == null || sender == null || !room.players.Contains(sender))
        {
            Debug.LogError("[photon] StandInRemoteRPC: the sender is not in this client's room");
            return;
        }
        Debug.Log("[photon] RPC " + methodName + " from " + sender);
        ExecuteRpc(view, methodName, args ?? new object[0]);
    }

    // The connection is lost (not asked for): as Disconnect.
    public static void StandInDropConnection()
    {
        Debug.Log("[photon] connection lost");
        Disconnect();
    }

    // Clears the server and this client's state (tests; wired into Engine.Reset).
    public static void ResetStandIn()
    {
        connectAttempt++;
        rooms.Clear();
        instantiated.Clear();
        StandInRPCLog.Clear();
        room = null;
        connected = connecting = insideLobby = false;
        player = new PhotonPlayer(true, -1, "");
        logLevel = PhotonLogLevel.ErrorsOnly;
        autoJoinLobby = true;
        automaticallySyncScene = false;
        BackgroundTimeout = 60f;
        roomCounter = lastViewNumber = 0;
    }

    // ---- internals ----

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (room != null)
            foreach (PhotonPlayer p in room.players)
                if (p.ID == id)
                    return p;
        return player.ID == id ? player : null;
    }

    static Room CreateRoomOnServer(string roomName, RoomOptions options, PhotonPlayer creator)
    {
        Room r = new Room();
        r.name = roomName ?? "Room" + (++roomCounter);
        if (options != null)
        {
            r.maxPlayers = options.MaxPlayers;
            if (options.CustomRoomProperties != null)
                foreach (var e in options.CustomRoomProperties)
                    r.properties[e.Key] = e.Value;
            if (options.CustomRoomPropertiesForLobby != null)
                r.lobbyProperties = (string[])options.CustomRoomPropertiesForLobby.Clone();
        }
        rooms.Add(r);
        JoinOnServer(r, creator);
        r.masterId = creator.ID;
        return r;
    }

    static void JoinOnServer(Room r, PhotonPlayer p)
    {
        p.ID = r.nextActorId++;
        r.players.Add(p);
    }

    // Removes the player; an empty room closes. Returns the new master when the master changed.
    static PhotonPlayer LeaveOnServer(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        if (r.players.Count == 0)
        {
            rooms.Remove(r);
            return null;
        }
        if (r.masterId != p.ID)
            return null;
        PhotonPlayer next = r.players[0];
        foreach (PhotonPlayer q in r.players)
            if (q.ID < next.ID)
                next = q;
        r.masterId = next.ID;
        return next;
    }

    static void LeaveRoomOnServer()
    {
        Debug.Log("[photon] left room " + room.name);
        LeaveOnServer(room, player);
        room = null;
        player.ID = -1;
        foreach (PhotonView v in instantiated)
            if (v != null)
                Object.Destroy(v.gameObject);
        instantiated.Clear();
    }

    static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        PhotonView[] views = prefab == null ? new PhotonView[0] : prefab.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Debug.LogError("[photon] Instantiate: no prefab with a PhotonView named " + prefabName);
            return null;
        }
        // The prefab's views carry the IDs while it is cloned, so the clone's Awake already sees its owner.
        foreach (PhotonView v in views)
        {
            v.ownerId = owner.ID;
            v.viewID = owner.ID * 1000 + (++lastViewNumber);
        }
        GameObject go;
        try
        {
            go = Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            foreach (PhotonView v in views)
                v.ownerId = v.viewID = 0;
        }
        PhotonView view = go.GetComponentInChildren<PhotonView>(true);
        instantiated.Add(view);
        Debug.Log("[photon] instantiated " + prefabName + " view " + view.viewID + " owner " + owner);
        return go;
    }

    // PUN callbacks reach every active MonoBehaviour that declares the method (any access).
    internal static void Broadcast(string methodName, object[] args)
    {
        foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (mb == null)
                continue;
            MethodInfo m = FindMethod(mb.GetType(), methodName, args, false);
            if (m != null)
                Invoke(mb, m, args);
        }
    }

    // Runs the [PunRPC] method with that name and fitting arguments on each component of the view's object.
    internal static void ExecuteRpc(PhotonView view, string methodName, object[] args)
    {
        if (view == null)
            return;
        bool found = false;
        foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName, args, true);
            if (m == null)
                continue;
            found = true;
            Invoke(mb, m, args);
        }
        if (!found)
            Debug.LogError("[photon] PhotonView " + view.viewID + " has no [PunRPC] method " + methodName + " for " + args.Length + " arguments");
    }

    static MethodInfo FindMethod(Type type, string name, object[] args, bool rpc)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || (rpc && !m.IsDefined(typeof(PunRPC), true)))
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length)
                    continue;
                bool fits = true;
                for (int i = 0; i < ps.Length; i++)
                    if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
                        fits = false;
                if (fits)
                    return m;
            }
        }
        return null;
    }

    static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
    {
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }
}
