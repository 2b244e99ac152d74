/// <summary>
/// Numeric values equal face values; UNDEFINED (0) means no face.
/// </summary>
public enum DiceValue {
  UNDEFINED = 0,
  ONE = 1,
  TWO = 2,
  THREE = 3,
  FOUR = 4,
  FIVE = 5,
  SIX = 6,
  // The same values under the names that YatzyAI and YatzyGUIController use.
  Invalid = UNDEFINED,
  One = ONE,
  Two = TWO,
  Three = THREE,
  Four = FOUR,
  Five = FIVE,
  Six = SIX
}

public static class DiceMethods {
  /// <summary>
  /// Returns 1 to 6, or 0 for UNDEFINED.
  /// </summary>
  public static int Value(this DiceValue d) {
    return (int) d;
  }
}
