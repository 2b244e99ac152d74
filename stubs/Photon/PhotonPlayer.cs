// Stand-in for PUN classic's PhotonPlayer: a client in a room, with its actor ID, nick name and custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    internal readonly bool isLocal;

    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        this.isLocal = isLocal;
        ID = id;
        NickName = nickName;
    }

    public int ID { get; internal set; }
    public string NickName { get; set; }
    public Hashtable CustomProperties { get; } = new Hashtable();
    public bool IsMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.masterId == ID && PhotonNetwork.room.players.Contains(this); } }

    // With expectedValues, the server sets the properties only if every expected key still holds the
    // expected value (compare and set). A null value removes the key. Players in this client's room
    // raise OnPhotonPlayerPropertiesChanged; outside a room the properties are only kept (sent on join).
    public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null)
    {
        if (propertiesToSet == null)
            return false;
        if (expectedValues != null)
        {
            foreach (var e in expectedValues)
            {
                if (!Equals(CustomProperties[e.Key], e.Value))
                {
                    UnityEngine.Debug.Log("[photon] SetCustomProperties of " + NickName + " refused: " + e.Key + " is not " + e.Value);
                    return false;
                }
            }
        }
        foreach (var e in propertiesToSet)
        {
            if (e.Value == null)
                CustomProperties.Remove(e.Key);
            else
                CustomProperties[e.Key] = e.Value;
        }
        if (PhotonNetwork.room != null && PhotonNetwork.room.players.Contains(this))
            PhotonNetwork.Broadcast("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, propertiesToSet } });
        return true;
    }

    public override string ToString() { return "#" + ID + " '" + NickName + "'"; }
}
