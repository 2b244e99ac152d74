/*
 * Exposes string constants, grouped by a screen or feature prefix, whose values are exactly their
 * own identifiers, so callers can name a key through a compiler-checked member instead of a typed
 * literal. The class holds no state and computes nothing; it only declares const fields. Because
 * these are C# constants, each value is copied into every caller at compile time, so an edit here
 * reaches another assembly only once that assembly is rebuilt. A misspelled member name fails to
 * compile, while a misspelled literal would still compile.
 */
using UnityEngine;

namespace I2.Loc
{
	#region ScriptTerms

	/// <summary>
	/// Static and made only of consts, so there is no instance to create and no initialization
	/// order to respect; the surrounding region markers only let editors fold the block.
	/// </summary>
	public static class ScriptTerms
	{
		//--[ AppReview ]-------------------------
		public const string AppReview_DialogNever = "AppReview_DialogNever";
		/// <summary>
		/// Each value must stay equal to its identifier character for character, case included;
		/// keeping the two identical means an edit to one without the other shows up as a visible
		/// mismatch.
		/// </summary>
		public const string AppReview_DialogNoThanks = "AppReview_DialogNoThanks";
		public const string AppReview_DialogText = "AppReview_DialogText";
		public const string AppReview_DialogTitle = "AppReview_DialogTitle";
		public const string AppReview_DialogYes = "AppReview_DialogYes";
		
		//--[ Highscore ]-------------------------
		public const string Highscore_NoHighscoreMessage = "Highscore_NoHighscoreMessage";
		/// <summary>
		/// Within each group, members are listed in ordinal string order of their full names, so a
		/// new constant keeps the list consistent when placed by that order.
		/// </summary>
		public const string Highscore_Title = "Highscore_Title";
		
		//--[ MainMenu ]-------------------------
		public const string MainMenu_CurrentGame = "MainMenu_CurrentGame";
		/// <summary>
		/// These five keys share the GameStatus stem and differ only in their suffixes;
		/// GameStatusNetworkLobby is a prefix of GameStatusNetworkLobbyEnoughPlayers, so anything
		/// matching by prefix rather than whole string would hit both.
		/// </summary>
		public const string MainMenu_GameStatusGameOver = "MainMenu_GameStatusGameOver";
		public const string MainMenu_GameStatusGamePlaying = "MainMenu_GameStatusGamePlaying";
		public const string MainMenu_GameStatusNetworkLobby = "MainMenu_GameStatusNetworkLobby";
		public const string MainMenu_GameStatusNetworkLobbyEnoughPlayers = "MainMenu_GameStatusNetworkLobbyEnoughPlayers";
		public const string MainMenu_GameStatusYourTurn = "MainMenu_GameStatusYourTurn";
		
		//--[ MainScene ]-------------------------
		public const string MainScene_Highscore = "MainScene_Highscore";
		/// <summary>
		/// The group prefix, MainScene here, is part of the value, so two groups could use the same
		/// suffix, such as Highscore in MainScene_Highscore, without colliding.
		/// </summary>
		public const string MainScene_MoreGames = "MainScene_MoreGames";
		public const string MainScene_Music = "MainScene_Music";
		public const string MainScene_NewGame = "MainScene_NewGame";
		public const string MainScene_Shop = "MainScene_Shop";
		
		//--[ MoreGames ]-------------------------
		public const string MoreGames_Title = "MoreGames_Title";
		
		//--[ SetupGame ]-------------------------
		public const string SetupGame_Authenticating = "SetupGame_Authenticating";
		/// <summary>
		/// Each dice count has its own key rather than one key with a number inserted, so
		/// supporting another count means adding another constant here.
		/// </summary>
		public const string SetupGame_DiceCount_Five = "SetupGame_DiceCount_Five";
		public const string SetupGame_DiceCount_Six = "SetupGame_DiceCount_Six";
		public const string SetupGame_DiceLabel = "SetupGame_DiceLabel";
		public const string SetupGame_GameTypeHotseat = "SetupGame_GameTypeHotseat";
		public const string SetupGame_GameTypeLabel = "SetupGame_GameTypeLabel";
		public const string SetupGame_GameTypeOnline = "SetupGame_GameTypeOnline";
		public const string SetupGame_NoInternetConnectionMsg = "SetupGame_NoInternetConnectionMsg";
		public const string SetupGame_PlayersLabel = "SetupGame_PlayersLabel";
		public const string SetupGame_RulesEU = "SetupGame_RulesEU";
		public const string SetupGame_RulesLabel = "SetupGame_RulesLabel";
		public const string SetupGame_RulesOkButton = "SetupGame_RulesOkButton";
		/// <summary>
		/// The numeric suffix is part of the literal; nothing here enumerates the numbered keys, so
		/// a fourth rules text needs its own constant, and code that builds the name by appending a
		/// number still compiles if that constant is missing.
		/// </summary>
		public const string SetupGame_RulesText_1 = "SetupGame_RulesText_1";
		public const string SetupGame_RulesText_2 = "SetupGame_RulesText_2";
		public const string SetupGame_RulesText_3 = "SetupGame_RulesText_3";
		public const string SetupGame_RulesTitle = "SetupGame_RulesTitle";
		public const string SetupGame_RulesUS = "SetupGame_RulesUS";
		public const string SetupGame_StartButton = "SetupGame_StartButton";
		/// <summary>
		/// The lowercase snake_case names follow StartButton because ordinal order puts every
		/// uppercase letter before any lowercase one, which is why this run sits at the end of the
		/// group.
		/// </summary>
		public const string SetupGame_copy_button = "SetupGame_copy_button";
		public const string SetupGame_copy_confirm_button = "SetupGame_copy_confirm_button";
		public const string SetupGame_robot_postfix = "SetupGame_robot_postfix";
		public const string SetupGame_room_copy_to_clipboard_popup = "SetupGame_room_copy_to_clipboard_popup";
		public const string SetupGame_room_name_copy_message = "SetupGame_room_name_copy_message";
		public const string SetupGame_room_name_error_popup = "SetupGame_room_name_error_popup";
		public const string SetupGame_room_name_title = "SetupGame_room_name_title";
		public const string SetupGame_room_title = "SetupGame_room_title";
		public const string SetupGame_room_type_private = "SetupGame_room_type_private";
		public const string SetupGame_room_type_random = "SetupGame_room_type_random";
		
		//--[ Shop ]-------------------------
		public const string Shop_AdFreeProductDescription = "Shop_AdFreeProductDescription";
		/// <summary>
		/// As in every group, the value is the full prefixed identifier, not just the part after
		/// the prefix, so a lookup must use the whole string, Shop_AdFreeProductTitle for example.
		/// </summary>
		public const string Shop_AdFreeProductTitle = "Shop_AdFreeProductTitle";
		public const string Shop_AlreadyPurchased = "Shop_AlreadyPurchased";
		public const string Shop_BuyButton = "Shop_BuyButton";
		public const string Shop_ErrorDuringPurchase = "Shop_ErrorDuringPurchase";
		public const string Shop_PaymentDeclined = "Shop_PaymentDeclined";
		public const string Shop_Processing = "Shop_Processing";
		public const string Shop_RestorePurchase = "Shop_RestorePurchase";
		public const string Shop_Title = "Shop_Title";
		
		//--[ YatzyGame ]-------------------------
		public const string YatzyGame_ChatGoodGame = "YatzyGame_ChatGoodGame";
		/// <summary>
		/// The seven chat keys form one run under the shared Chat stem, from ChatGoodGame to
		/// ChatZzzz, in ordinal order.
		/// </summary>
		public const string YatzyGame_ChatGoodLuck = "YatzyGame_ChatGoodLuck";
		public const string YatzyGame_ChatOops = "YatzyGame_ChatOops";
		public const string YatzyGame_ChatThanks = "YatzyGame_ChatThanks";
		public const string YatzyGame_ChatWellPlayed = "YatzyGame_ChatWellPlayed";
		public const string YatzyGame_ChatWow = "YatzyGame_ChatWow";
		public const string YatzyGame_ChatZzzz = "YatzyGame_ChatZzzz";
		public const string YatzyGame_GameOverPlayAgainButton = "YatzyGame_GameOverPlayAgainButton";
		public const string YatzyGame_NumberOfWinner = "YatzyGame_NumberOfWinner";
		public const string YatzyGame_RollButton = "YatzyGame_RollButton";
		/// <summary>
		/// Score table rows share the ScoreTable stem; digits sort before letters, so 1Pair, 2Pair,
		/// 2x3OfAKind, 3OfAKind, 3Pair and 4OfAKind come ahead of the named rows.
		/// </summary>
		public const string YatzyGame_ScoreTable_1Pair = "YatzyGame_ScoreTable_1Pair";
		public const string YatzyGame_ScoreTable_2Pair = "YatzyGame_ScoreTable_2Pair";
		public const string YatzyGame_ScoreTable_2x3OfAKind = "YatzyGame_ScoreTable_2x3OfAKind";
		public const string YatzyGame_ScoreTable_3OfAKind = "YatzyGame_ScoreTable_3OfAKind";
		public const string YatzyGame_ScoreTable_3Pair = "YatzyGame_ScoreTable_3Pair";
		public const string YatzyGame_ScoreTable_4OfAKind = "YatzyGame_ScoreTable_4OfAKind";
		public const string YatzyGame_ScoreTable_Bonus = "YatzyGame_ScoreTable_Bonus";
		public const string YatzyGame_ScoreTable_Chance = "YatzyGame_ScoreTable_Chance";
		public const string YatzyGame_ScoreTable_Fives = "YatzyGame_ScoreTable_Fives";
		public const string YatzyGame_ScoreTable_Fours = "YatzyGame_ScoreTable_Fours";
		public const string YatzyGame_ScoreTable_FullHouse = "YatzyGame_ScoreTable_FullHouse";
		public const string YatzyGame_ScoreTable_LargeStraight = "YatzyGame_ScoreTable_LargeStraight";
		public const string YatzyGame_ScoreTable_Ones = "YatzyGame_ScoreTable_Ones";
		public const string YatzyGame_ScoreTable_Royal = "YatzyGame_ScoreTable_Royal";
		public const string YatzyGame_ScoreTable_Sixes = "YatzyGame_ScoreTable_Sixes";
		public const string YatzyGame_ScoreTable_SmallStraight = "YatzyGame_ScoreTable_SmallStraight";
		public const string YatzyGame_ScoreTable_Sum = "YatzyGame_ScoreTable_Sum";
		public const string YatzyGame_ScoreTable_Threes = "YatzyGame_ScoreTable_Threes";
		public const string YatzyGame_ScoreTable_Total = "YatzyGame_ScoreTable_Total";
		public const string YatzyGame_ScoreTable_Twos = "YatzyGame_ScoreTable_Twos";
		public const string YatzyGame_ScoreTable_Yatzy = "YatzyGame_ScoreTable_Yatzy";
		public const string YatzyGame_SearchingForPlayersTitle = "YatzyGame_SearchingForPlayersTitle";
		public const string YatzyGame_SingleWinnerTitle = "YatzyGame_SingleWinnerTitle";
		public const string YatzyGame_VoteToStartButton = "YatzyGame_VoteToStartButton";
		public const string YatzyGame_WaitingForPlayers_TimeOfDayAfternoon = "YatzyGame_WaitingForPlayers_TimeOfDayAfternoon";
		public const string YatzyGame_WaitingForPlayers_TimeOfDayEvening = "YatzyGame_WaitingForPlayers_TimeOfDayEvening";
		public const string YatzyGame_WaitingForPlayers_TimeOfDayMorning = "YatzyGame_WaitingForPlayers_TimeOfDayMorning";
		public const string YatzyGame_WaitingForPlayers_TimeOfDayNight = "YatzyGame_WaitingForPlayers_TimeOfDayNight";
		/// <summary>
		/// Sixteen numbered keys run from 0 to 15 and are ordered as strings, not numbers: 0, 1, 10
		/// through 15, then 2 through 9, and the TimeOfDay keys come first because uppercase T
		/// sorts before lowercase t. A new texts_16 would therefore go between texts_15 and
		/// texts_2.
		/// </summary>
		public const string YatzyGame_WaitingForPlayers_texts_0 = "YatzyGame_WaitingForPlayers_texts_0";
		public const string YatzyGame_WaitingForPlayers_texts_1 = "YatzyGame_WaitingForPlayers_texts_1";
		public const string YatzyGame_WaitingForPlayers_texts_10 = "YatzyGame_WaitingForPlayers_texts_10";
		public const string YatzyGame_WaitingForPlayers_texts_11 = "YatzyGame_WaitingForPlayers_texts_11";
		public const string YatzyGame_WaitingForPlayers_texts_12 = "YatzyGame_WaitingForPlayers_texts_12";
		public const string YatzyGame_WaitingForPlayers_texts_13 = "YatzyGame_WaitingForPlayers_texts_13";
		public const string YatzyGame_WaitingForPlayers_texts_14 = "YatzyGame_WaitingForPlayers_texts_14";
		public const string YatzyGame_WaitingForPlayers_texts_15 = "YatzyGame_WaitingForPlayers_texts_15";
		public const string YatzyGame_WaitingForPlayers_texts_2 = "YatzyGame_WaitingForPlayers_texts_2";
		public const string YatzyGame_WaitingForPlayers_texts_3 = "YatzyGame_WaitingForPlayers_texts_3";
		public const string YatzyGame_WaitingForPlayers_texts_4 = "YatzyGame_WaitingForPlayers_texts_4";
		public const string YatzyGame_WaitingForPlayers_texts_5 = "YatzyGame_WaitingForPlayers_texts_5";
		public const string YatzyGame_WaitingForPlayers_texts_6 = "YatzyGame_WaitingForPlayers_texts_6";
		public const string YatzyGame_WaitingForPlayers_texts_7 = "YatzyGame_WaitingForPlayers_texts_7";
		public const string YatzyGame_WaitingForPlayers_texts_8 = "YatzyGame_WaitingForPlayers_texts_8";
		public const string YatzyGame_WaitingForPlayers_texts_9 = "YatzyGame_WaitingForPlayers_texts_9";
		/// <summary>
		/// WinnerPoints is the last member, since W sorts after the lowercase-free
		/// SingleWinnerTitle, VoteToStartButton and WaitingForPlayers keys.
		/// </summary>
		public const string YatzyGame_WinnerPoints = "YatzyGame_WinnerPoints";
	}

	#endregion
}
