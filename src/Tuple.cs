using UnityEngine;

/// <summary>
/// Mutable pair with value equality. Changing a field after using the pair as a key changes its
/// hash.
/// </summary>
public class Tuple<T1, T2>
{
    public T1 Item1;
    public T2 Item2;
    public Tuple() { }
    public Tuple(T1 i1, T2 i2)
    {
        Item1 = i1;
        Item2 = i2;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        Tuple<T1, T2> t = obj as Tuple<T1, T2>;

        if (t == null)
        {
            return false;
        }

        return Item1.Equals(t.Item1) && Item2.Equals(t.Item2);
    }

    public bool Equals(Tuple<T1, T2> p)
    {
        if ((object)p == null)
        {
            return false;
        }

        return Item1.Equals(p.Item1) && Item2.Equals(p.Item2);
    }

    public override int GetHashCode()
    {
        // XOR is symmetric, so (a, b) and (b, a) share a hash.
        return Item1.GetHashCode() ^ Item2.GetHashCode();
    }

}
