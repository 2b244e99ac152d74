/*
 * Serializable UnityEvent types passed by the game. Each one carries the YatzyGame plus the
 * event's data: a player index and local flag, dice values, or a chosen row.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class YatzyGameEvent : UnityEvent<YatzyGame> { }

[System.Serializable]
public class YatzyGameSelectionEvent : UnityEvent<YatzyGame, int, bool> { }

[System.Serializable]
public class YatzyDiceEvent : UnityEvent<YatzyGame, DiceValue[]> { }

[System.Serializable]
public class YatzyPlayerAction : UnityEvent<YatzyGame, YatzyPadRows, bool> { }
