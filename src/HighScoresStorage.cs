using System;

using UnityEngine;

/// <summary>
/// Local high-score tables kept in PlayerPrefs, one table per dice count and rule set. Keys are
/// prefix + rank + field, e.g. "US_5_3HPlayerScore" for rank 3 of the five-dice table with the "us"
/// flag set.
/// </summary>
public class HighScoresStorage
{
    // Highscore value defines
    public const int HIGHSCORE_TOP          = 1;                    // Should always be 1.
    /// <summary>
    /// Ranks run HIGHSCORE_TOP through HIGHSCORE_BOTTOM inclusive, so each table holds at most 20
    /// entries and a score pushed below rank 20 is dropped.
    /// </summary>
    public const int HIGHSCORE_BOTTOM       = 20;                   // How many highscore entries are saved

    // Storage prefix defines for player prefs storage key tags
    private const string FIVEDICE_PREFIX    = "5_";
    private const string SIXDICE_PREFIX     = "6_";
    /// <summary>
    /// With EU_PREFIX empty and US_PREFIX "US_", the two rule sets share a key format:
    /// "5_1HPlayerName" versus "US_5_1HPlayerName".
    /// </summary>
    private const string EU_PREFIX          = "", US_PREFIX = "US_";

    // Empty constructor
    public HighScoresStorage()
    {
    }

    // Gets current local date in YYYY-MM-DD format
    private string GetCurrentDate()
    {
        return System.DateTime.Now.ToString("yyyy-MM-dd");
    }

    // Convert the type to string representation
    private YatzyPlayerType String2PlayerType(string type)
    {
    	// Any stored type other than "AI", including an empty string, reads back as Local.
    	if ( type == "AI" )
	        return YatzyPlayerType.AI;
	    	else if ( type == "HUMAN" )
	    	return YatzyPlayerType.Local;
    	else 
        return YatzyPlayerType.Local;
    }

    // Overload for add entry with the current date from YYYY-MM-DD format
    public int AddEntry(bool fivedice, bool us, YatzyPlayerType playertype, string playername, int playerscore)
    {
		string dateToSave = GetCurrentDate();

  		return AddEntry(fivedice, us, playertype, playername, playerscore, dateToSave);
    }

	// Add a new entry to highscores
    public int AddEntry(bool fivedice, bool us, YatzyPlayerType playertype, string playername, int playerscore, string newDate)
    {
        // Adds a score and returns its new rank, or 0 if it did not make the table. The value
        // being inserted is carried down the table: at each rank where it beats the stored score,
        // the two swap and the displaced entry moves on to the next rank.
        Debug.Log("Log " + fivedice + " " + playername + " " + playerscore);

        int presentScore;                                           // Player's current score
        string presentName;                                         // Player's current name
        string presentType;                                         // Player's current type

        int presentScoreTmp;                                        // Player's present score    - temp value used in the cascade insertion
        string presentNameTmp;                                      // Player's present name     - temp value used in the cascade insertion
        string presentTypeTmp;                                      // Player's present type     - temp value used in the cascade insertion
        string dateToSaveTmp;                                       // Date to save for data     - tempr value used in the cascade insertion


        // Select which type of highscore to save to and which last the result is top.
        int newTop = 0; bool topDeclared = false;                   // If first round of switching round the
                                                                    // new rank of the entry (1 being best, 20 worst)
		string dice_type_toSave = FIVEDICE_PREFIX;
        // Five-dice and six-dice tables stay separate, and the "us" flag adds a further prefix on
        // top of the dice prefix.
        if (fivedice == false)
            dice_type_toSave = SIXDICE_PREFIX;

        if (us == true)
            dice_type_toSave = US_PREFIX + dice_type_toSave;

        string gameTypeToSave = "";
        // Only AI is stored as "AI"; every other player type is stored as "HUMAN".
        if ( playertype == YatzyPlayerType.AI )
	        gameTypeToSave = "AI";
	    else
	    	gameTypeToSave = "HUMAN";

        // Save the first new entry.
        presentScore = playerscore;
        presentName = playername;
        presentType = gameTypeToSave;

        // Go through current highscores and keep on switching to place the new score
        // in the correct spot
        for (int i = HighScoresStorage.HIGHSCORE_TOP; i <= HighScoresStorage.HIGHSCORE_BOTTOM; i++)
        {
            if (PlayerPrefs.HasKey(dice_type_toSave + i + "HPlayerScore"))
            {
                // The comparison is strict, so an equal score stays below the existing entry. For
                // example, a new 250 against stored 300, 250, 200 lands at rank 3.
                if (PlayerPrefs.GetInt(dice_type_toSave + i + "HPlayerScore") < presentScore)
                {
                    // Switch values
                    presentScoreTmp = PlayerPrefs.GetInt(dice_type_toSave + i + "HPlayerScore");
                    presentNameTmp = PlayerPrefs.GetString(dice_type_toSave + i + "HPlayerName");
                    presentTypeTmp = PlayerPrefs.GetString(dice_type_toSave + i + "HPlayerType");
                    dateToSaveTmp = PlayerPrefs.GetString(dice_type_toSave + i + "HPlayerDate");

                    PlayerPrefs.SetInt(dice_type_toSave + i + "HPlayerScore", presentScore);
                    PlayerPrefs.SetString(dice_type_toSave + i + "HPlayerName", presentName);
                    PlayerPrefs.SetString(dice_type_toSave + i + "HPlayerType", presentType);
                    PlayerPrefs.SetString(dice_type_toSave + i + "HPlayerDate", newDate);

                    presentScore = presentScoreTmp;
                    presentName = presentNameTmp;
                    presentType = presentTypeTmp;
                    // The date moves along with the displaced entry, so each row keeps its own
                    // date after the shift.
                    newDate = dateToSaveTmp;

                    // Only the first swap records a rank; later swaps just move older entries
                    // down.
                    if (!topDeclared)
                    {
                        topDeclared = true;
                        newTop = i;
                    }
                }
            }
			else
			{
	            // The first empty slot takes the carried entry. After that the carry becomes score
	            // 0 with empty strings, so every later empty rank is filled with such a
	            // placeholder row; GetEntry will return it rather than null.
	            PlayerPrefs.SetInt(dice_type_toSave + i + "HPlayerScore", presentScore);
	            PlayerPrefs.SetString(dice_type_toSave + i + "HPlayerName", presentName);
	            PlayerPrefs.SetString(dice_type_toSave + i + "HPlayerType", presentType);
	            PlayerPrefs.SetString(dice_type_toSave + i + "HPlayerDate", newDate);

                presentScore = 0;
                presentName = string.Empty;
                presentType = string.Empty;
                newDate = string.Empty;

                // If the table had room but the new score was lowest, this empty slot is the new
                // score's rank.
                if (!topDeclared)
                {
                    topDeclared = true;
                    newTop = i;
                }
			}

        }

        // If changed rank add data
        if (newTop >= 0) 
            PlayerPrefs.Save();

        return newTop;
    }

    // Get highscores entry at the given 'place' rank.
    public HighScoresEntry GetEntry(bool fivedice, bool us, int place)
    {
        string typedString = FIVEDICE_PREFIX;
        if (fivedice == false)
            typedString = SIXDICE_PREFIX;

        if (us == true)
            typedString = US_PREFIX + typedString;


        // Only ranks 1 to 20 are valid; any other value is logged and returns null.
        if (place < HighScoresStorage.HIGHSCORE_TOP || place > HighScoresStorage.HIGHSCORE_BOTTOM)
        {
            Debug.LogError("GetEntry place request is out of bounds!");
            return null;
        }

        // A missing score key means the rank was never written, and null is returned.
        if (PlayerPrefs.HasKey(typedString + place + "HPlayerScore"))
        {
            return new HighScoresEntry
                       {
                           playerscore = PlayerPrefs.GetInt(typedString + place + "HPlayerScore"),
                           playername = PlayerPrefs.GetString(typedString + place + "HPlayerName"),
                           playertype = String2PlayerType(PlayerPrefs.GetString(typedString + place + "HPlayerType")),
                           date = PlayerPrefs.GetString(typedString + place + "HPlayerDate")
                       };
        }

        return null;
    }

}
