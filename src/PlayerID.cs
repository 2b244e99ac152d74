/// <summary>
/// Identifies a player: the seat index in local games, the Photon player id in network games.
/// Equal by value, so it serves as a dictionary key.
/// </summary>
public class PlayerID
{
    public readonly int id;

    public PlayerID(int id)
    {
        this.id = id;
    }

    public override bool Equals(object obj)
    {
        PlayerID other = obj as PlayerID;
        return !ReferenceEquals(other, null) && other.id == id;
    }

    public override int GetHashCode()
    {
        return id;
    }

    public static bool operator ==(PlayerID a, PlayerID b)
    {
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator !=(PlayerID a, PlayerID b)
    {
        return !(a == b);
    }

    public override string ToString()
    {
        return id.ToString();
    }
}
