/*
 * Holds one player's score entry: sprite, name, score, colour number, id and whether the player is
 * local; the constructor only copies its arguments into public fields.
 */
using UnityEngine;

internal class ScoreTuple
{
    public Sprite sprite;
    public string name;
    public int score;
    public int playerColor;
    public int playerId;
    public bool localPlayer;

    public ScoreTuple(Sprite sprite, string name, int score, int playerColor, int playerId, bool localPlayer)
    {
        this.sprite = sprite;
        this.name = name;
        this.score = score;
        this.playerColor = playerColor;
        this.playerId = playerId;
        this.localPlayer = localPlayer;
    }
}
