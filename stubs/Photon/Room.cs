// Stand-in for PUN classic's Room, RoomOptions and TypedLobby: a room on the in-process stand-in server.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Room data held in process; setting IsOpen or IsVisible only stores the flag, whereas PUN sends
/// the change to the server.
/// </summary>
public class Room
{
    internal string name;
    internal byte maxPlayers;
    internal Hashtable properties = new Hashtable();
    internal string[] lobbyProperties = new string[0];
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterId;
    internal int nextActorId = 1;

    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;

    internal bool IsFull { get { return maxPlayers != 0 && players.Count >= maxPlayers; } }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby { }
