/// <summary>
/// Serializable high-score record holding player type, name, score and date text.
/// </summary>
[System.Serializable]
public class HighScoresEntry{
	public YatzyPlayerType playertype;
	public string playername;
	public int playerscore;
	public string date;
}
