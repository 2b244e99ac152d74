/*
 * Two-field value holder whose Equals compares both items with static object.Equals, so null items
 * compare equal to null.
 */
using UnityEngine;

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

        // The static object.Equals handles nulls, so two null items count as equal.
        return Equals(Item1, t.Item1) && Equals(Item2, t.Item2);
    }

    public bool Equals(Tuple<T1, T2> p)
    {
        if ((object)p == null)
        {
            return false;
        }

        return Equals(Item1, p.Item1) && Equals(Item2, p.Item2);
    }

    public override int GetHashCode()
    {
        // XOR is symmetric, so (a, b) and (b, a) share a hash. A null item hashes to 0.
        return (Item1 == null ? 0 : Item1.GetHashCode()) ^ (Item2 == null ? 0 : Item2.GetHashCode());
    }

}
