/*
 * Exposes translated UI text as static string properties, one per key, grouped by screen: app
 * review dialog, highscore, main menu, main scene, more games, game setup, shop and the in-game
 * texts. Each getter passes a string literal equal to its own name to
 * LocalizationManager.GetTranslation and returns that call's result unchanged, so nothing is
 * cached or combined here and each read performs a new lookup. Because the key is only a literal,
 * the compiler cannot catch a property renamed without its key, or a key renamed without its
 * property.
 */
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Has no fields and no constructor, so it needs no setup. Reading the same property twice
	/// issues two separate lookups. Members are in ordinal string order, where upper case sorts
	/// before lower case and digits sort before letters.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// These five AppReview keys belong to one dialog: a title, body text and three answer
		/// labels for yes, no thanks and never.
		/// </summary>
		public static string AppReview_DialogNever
		{
			get { return LocalizationManager.GetTranslation ("AppReview_DialogNever"); }
		}

		public static string AppReview_DialogNoThanks
		{
			get { return LocalizationManager.GetTranslation ("AppReview_DialogNoThanks"); }
		}

		public static string AppReview_DialogText
		{
			get { return LocalizationManager.GetTranslation ("AppReview_DialogText"); }
		}

		public static string AppReview_DialogTitle
		{
			get { return LocalizationManager.GetTranslation ("AppReview_DialogTitle"); }
		}

		public static string AppReview_DialogYes
		{
			get { return LocalizationManager.GetTranslation ("AppReview_DialogYes"); }
		}


		/// <summary>
		/// The Highscore group has a screen title and a message for when there is no highscore.
		/// This class does not decide which of the two is shown.
		/// </summary>
		public static string Highscore_NoHighscoreMessage
		{
			get { return LocalizationManager.GetTranslation ("Highscore_NoHighscoreMessage"); }
		}

		public static string Highscore_Title
		{
			get { return LocalizationManager.GetTranslation ("Highscore_Title"); }
		}


		/// <summary>
		/// MainMenu keys: a label for the current game and a GameStatus family with one key per
		/// state, namely game over, playing, network lobby, lobby with enough players and your
		/// turn.
		/// </summary>
		public static string MainMenu_CurrentGame
		{
			get { return LocalizationManager.GetTranslation ("MainMenu_CurrentGame"); }
		}

		public static string MainMenu_GameStatusGameOver
		{
			get { return LocalizationManager.GetTranslation ("MainMenu_GameStatusGameOver"); }
		}

		public static string MainMenu_GameStatusGamePlaying
		{
			get { return LocalizationManager.GetTranslation ("MainMenu_GameStatusGamePlaying"); }
		}

		public static string MainMenu_GameStatusNetworkLobby
		{
			get { return LocalizationManager.GetTranslation ("MainMenu_GameStatusNetworkLobby"); }
		}

		/// <summary>
		/// Differs from the plain NetworkLobby key only by its EnoughPlayers suffix. Each needs its
		/// own entry in the translation source, since no getter falls back to another key.
		/// </summary>
		public static string MainMenu_GameStatusNetworkLobbyEnoughPlayers
		{
			get { return LocalizationManager.GetTranslation ("MainMenu_GameStatusNetworkLobbyEnoughPlayers"); }
		}

		public static string MainMenu_GameStatusYourTurn
		{
			get { return LocalizationManager.GetTranslation ("MainMenu_GameStatusYourTurn"); }
		}


		/// <summary>
		/// MainScene keys label the main scene's entries for highscore, more games, music, new game
		/// and shop.
		/// </summary>
		public static string MainScene_Highscore
		{
			get { return LocalizationManager.GetTranslation ("MainScene_Highscore"); }
		}

		public static string MainScene_MoreGames
		{
			get { return LocalizationManager.GetTranslation ("MainScene_MoreGames"); }
		}

		public static string MainScene_Music
		{
			get { return LocalizationManager.GetTranslation ("MainScene_Music"); }
		}

		public static string MainScene_NewGame
		{
			get { return LocalizationManager.GetTranslation ("MainScene_NewGame"); }
		}

		public static string MainScene_Shop
		{
			get { return LocalizationManager.GetTranslation ("MainScene_Shop"); }
		}

		/// <summary>
		/// MoreGames_Title stands alone in its group, separate from MainScene_MoreGames, so the
		/// menu label and the screen title can be translated independently.
		/// </summary>
		public static string MoreGames_Title
		{
			get { return LocalizationManager.GetTranslation ("MoreGames_Title"); }
		}


		/// <summary>
		/// SetupGame is the largest group. It covers authentication status, dice count, game type,
		/// players, rules, the start button, the no-internet message and the room options for
		/// online play.
		/// </summary>
		public static string SetupGame_Authenticating
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_Authenticating"); }
		}

		/// <summary>
		/// Five and six dice are two separate keys rather than one number filled in. A new dice
		/// count therefore needs both a new property and a new key.
		/// </summary>
		public static string SetupGame_DiceCount_Five
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_DiceCount_Five"); }
		}

		public static string SetupGame_DiceCount_Six
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_DiceCount_Six"); }
		}

		public static string SetupGame_DiceLabel
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_DiceLabel"); }
		}

		/// <summary>
		/// Hotseat and online are separate keys. GameTypeLabel sits between them only because of
		/// the ordinal sort.
		/// </summary>
		public static string SetupGame_GameTypeHotseat
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_GameTypeHotseat"); }
		}

		public static string SetupGame_GameTypeLabel
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_GameTypeLabel"); }
		}

		public static string SetupGame_GameTypeOnline
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_GameTypeOnline"); }
		}

		public static string SetupGame_NoInternetConnectionMsg
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_NoInternetConnectionMsg"); }
		}

		public static string SetupGame_PlayersLabel
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_PlayersLabel"); }
		}

		/// <summary>
		/// EU and US rule-set names are split by the sort: RulesLabel, RulesOkButton, the RulesText
		/// parts and RulesTitle fall between them.
		/// </summary>
		public static string SetupGame_RulesEU
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesEU"); }
		}

		public static string SetupGame_RulesLabel
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesLabel"); }
		}

		public static string SetupGame_RulesOkButton
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesOkButton"); }
		}

		/// <summary>
		/// Rule text is split into three numbered keys, _1, _2 and _3. No getter here joins them,
		/// so a caller wanting the full text must read all three itself.
		/// </summary>
		public static string SetupGame_RulesText_1
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesText_1"); }
		}

		public static string SetupGame_RulesText_2
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesText_2"); }
		}

		public static string SetupGame_RulesText_3
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesText_3"); }
		}

		public static string SetupGame_RulesTitle
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesTitle"); }
		}

		public static string SetupGame_RulesUS
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_RulesUS"); }
		}

		public static string SetupGame_StartButton
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_StartButton"); }
		}

		/// <summary>
		/// From here the SetupGame keys use lower-case snake case after the prefix. Under ordinal
		/// order, lower case sorts after StartButton, which is why these keys come last in the
		/// group. Each getter passes the spelling exactly as written.
		/// </summary>
		public static string SetupGame_copy_button
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_copy_button"); }
		}

		/// <summary>
		/// Kept as a separate key from copy_button, so the confirmation wording can differ from the
		/// button's.
		/// </summary>
		public static string SetupGame_copy_confirm_button
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_copy_confirm_button"); }
		}

		/// <summary>
		/// A postfix text, returned on its own. Attaching it to any name happens outside this
		/// class.
		/// </summary>
		public static string SetupGame_robot_postfix
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_robot_postfix"); }
		}

		/// <summary>
		/// Three room-name messages follow: a clipboard popup, a copy message and an error popup.
		/// Each is a separate key, even where the wording may overlap.
		/// </summary>
		public static string SetupGame_room_copy_to_clipboard_popup
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_copy_to_clipboard_popup"); }
		}

		public static string SetupGame_room_name_copy_message
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_name_copy_message"); }
		}

		public static string SetupGame_room_name_error_popup
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_name_error_popup"); }
		}

		/// <summary>
		/// room_name_title sorts before room_title because '_' comes before 't' in ordinal order.
		/// </summary>
		public static string SetupGame_room_name_title
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_name_title"); }
		}

		public static string SetupGame_room_title
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_title"); }
		}

		/// <summary>
		/// Private and random room types come as two keys, matching the two room choices offered in
		/// setup.
		/// </summary>
		public static string SetupGame_room_type_private
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_type_private"); }
		}

		public static string SetupGame_room_type_random
		{
			get { return LocalizationManager.GetTranslation ("SetupGame_room_type_random"); }
		}


		/// <summary>
		/// Shop strings: the ad-free product's description and title, the buy and restore labels,
		/// the screen title and status texts for processing, already purchased, declined payment
		/// and purchase error.
		/// </summary>
		public static string Shop_AdFreeProductDescription
		{
			get { return LocalizationManager.GetTranslation ("Shop_AdFreeProductDescription"); }
		}

		public static string Shop_AdFreeProductTitle
		{
			get { return LocalizationManager.GetTranslation ("Shop_AdFreeProductTitle"); }
		}

		public static string Shop_AlreadyPurchased
		{
			get { return LocalizationManager.GetTranslation ("Shop_AlreadyPurchased"); }
		}

		public static string Shop_BuyButton
		{
			get { return LocalizationManager.GetTranslation ("Shop_BuyButton"); }
		}

		/// <summary>
		/// ErrorDuringPurchase and PaymentDeclined are distinct keys, so a declined payment and any
		/// other failure can show different messages.
		/// </summary>
		public static string Shop_ErrorDuringPurchase
		{
			get { return LocalizationManager.GetTranslation ("Shop_ErrorDuringPurchase"); }
		}

		public static string Shop_PaymentDeclined
		{
			get { return LocalizationManager.GetTranslation ("Shop_PaymentDeclined"); }
		}

		public static string Shop_Processing
		{
			get { return LocalizationManager.GetTranslation ("Shop_Processing"); }
		}

		public static string Shop_RestorePurchase
		{
			get { return LocalizationManager.GetTranslation ("Shop_RestorePurchase"); }
		}

		public static string Shop_Title
		{
			get { return LocalizationManager.GetTranslation ("Shop_Title"); }
		}


		/// <summary>
		/// Seven quick chat phrases, GoodGame through Zzzz. Each is its own key, with no list or
		/// index to iterate.
		/// </summary>
		public static string YatzyGame_ChatGoodGame
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatGoodGame"); }
		}

		public static string YatzyGame_ChatGoodLuck
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatGoodLuck"); }
		}

		public static string YatzyGame_ChatOops
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatOops"); }
		}

		public static string YatzyGame_ChatThanks
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatThanks"); }
		}

		public static string YatzyGame_ChatWellPlayed
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatWellPlayed"); }
		}

		public static string YatzyGame_ChatWow
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatWow"); }
		}

		public static string YatzyGame_ChatZzzz
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ChatZzzz"); }
		}

		/// <summary>
		/// Game-over button text; NumberOfWinner, SingleWinnerTitle and WinnerPoints belong to the
		/// same end-of-game screen but are scattered by the sort.
		/// </summary>
		public static string YatzyGame_GameOverPlayAgainButton
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_GameOverPlayAgainButton"); }
		}

		public static string YatzyGame_NumberOfWinner
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_NumberOfWinner"); }
		}

		public static string YatzyGame_RollButton
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_RollButton"); }
		}

		/// <summary>
		/// Score table row labels. Digit-led keys (1Pair, 2Pair, 2x3OfAKind, 3OfAKind, 3Pair,
		/// 4OfAKind) sort first, and within them 'P' precedes 'x' and 'O' precedes 'P'. This
		/// alphabetical order does not follow the rows' order in the table.
		/// </summary>
		public static string YatzyGame_ScoreTable_1Pair
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_1Pair"); }
		}

		public static string YatzyGame_ScoreTable_2Pair
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_2Pair"); }
		}

		public static string YatzyGame_ScoreTable_2x3OfAKind
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_2x3OfAKind"); }
		}

		public static string YatzyGame_ScoreTable_3OfAKind
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_3OfAKind"); }
		}

		public static string YatzyGame_ScoreTable_3Pair
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_3Pair"); }
		}

		public static string YatzyGame_ScoreTable_4OfAKind
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_4OfAKind"); }
		}

		/// <summary>
		/// Bonus, Sum and Total are summary rows rather than scoring categories, yet they are mixed
		/// in alphabetically with the categories.
		/// </summary>
		public static string YatzyGame_ScoreTable_Bonus
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Bonus"); }
		}

		public static string YatzyGame_ScoreTable_Chance
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Chance"); }
		}

		/// <summary>
		/// The six face-value rows, Ones through Sixes, are spread across the alphabet: Fives,
		/// Fours, Ones, Sixes, Threes, Twos.
		/// </summary>
		public static string YatzyGame_ScoreTable_Fives
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Fives"); }
		}

		public static string YatzyGame_ScoreTable_Fours
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Fours"); }
		}

		public static string YatzyGame_ScoreTable_FullHouse
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_FullHouse"); }
		}

		public static string YatzyGame_ScoreTable_LargeStraight
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_LargeStraight"); }
		}

		public static string YatzyGame_ScoreTable_Ones
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Ones"); }
		}

		/// <summary>
		/// Royal and 2x3OfAKind are row labels of their own alongside the usual categories.
		/// </summary>
		public static string YatzyGame_ScoreTable_Royal
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Royal"); }
		}

		public static string YatzyGame_ScoreTable_Sixes
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Sixes"); }
		}

		public static string YatzyGame_ScoreTable_SmallStraight
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_SmallStraight"); }
		}

		public static string YatzyGame_ScoreTable_Sum
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Sum"); }
		}

		public static string YatzyGame_ScoreTable_Threes
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Threes"); }
		}

		public static string YatzyGame_ScoreTable_Total
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Total"); }
		}

		public static string YatzyGame_ScoreTable_Twos
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Twos"); }
		}

		public static string YatzyGame_ScoreTable_Yatzy
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_ScoreTable_Yatzy"); }
		}

		/// <summary>
		/// SearchingForPlayersTitle and VoteToStartButton belong with the waiting screen, though
		/// the sort separates them from the WaitingForPlayers keys.
		/// </summary>
		public static string YatzyGame_SearchingForPlayersTitle
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_SearchingForPlayersTitle"); }
		}

		public static string YatzyGame_SingleWinnerTitle
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_SingleWinnerTitle"); }
		}

		public static string YatzyGame_VoteToStartButton
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_VoteToStartButton"); }
		}

		/// <summary>
		/// Four time-of-day keys: afternoon, evening, morning and night. Picking one by the clock
		/// is left to the caller.
		/// </summary>
		public static string YatzyGame_WaitingForPlayers_TimeOfDayAfternoon
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_TimeOfDayAfternoon"); }
		}

		public static string YatzyGame_WaitingForPlayers_TimeOfDayEvening
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_TimeOfDayEvening"); }
		}

		public static string YatzyGame_WaitingForPlayers_TimeOfDayMorning
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_TimeOfDayMorning"); }
		}

		public static string YatzyGame_WaitingForPlayers_TimeOfDayNight
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_TimeOfDayNight"); }
		}

		/// <summary>
		/// Sixteen waiting texts, numbered 0 to 15 in the key. Because they sort as strings, 10 to
		/// 15 fall between 1 and 2. There is no indexer or array, so code choosing one by number
		/// must map the number to a property or call GetTranslation with a built key.
		/// </summary>
		public static string YatzyGame_WaitingForPlayers_texts_0
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_0"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_1
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_1"); }
		}

		/// <summary>
		/// texts_10 follows texts_1 in string order; the one-digit sequence resumes at texts_2
		/// further down.
		/// </summary>
		public static string YatzyGame_WaitingForPlayers_texts_10
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_10"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_11
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_11"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_12
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_12"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_13
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_13"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_14
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_14"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_15
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_15"); }
		}

		/// <summary>
		/// texts_2 through texts_9 complete the one-digit run. Together with the entries above,
		/// every index from 0 to 15 appears exactly once.
		/// </summary>
		public static string YatzyGame_WaitingForPlayers_texts_2
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_2"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_3
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_3"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_4
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_4"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_5
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_5"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_6
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_6"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_7
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_7"); }
		}

		public static string YatzyGame_WaitingForPlayers_texts_8
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_8"); }
		}

		/// <summary>
		/// The last waiting text. A new one, texts_16, would sort between texts_15 and texts_2, not
		/// after this entry.
		/// </summary>
		public static string YatzyGame_WaitingForPlayers_texts_9
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WaitingForPlayers_texts_9"); }
		}

		/// <summary>
		/// WinnerPoints comes after the WaitingForPlayers keys because 'a' sorts before 'i', though
		/// by meaning it belongs with the winner title above.
		/// </summary>
		public static string YatzyGame_WinnerPoints
		{
			get { return LocalizationManager.GetTranslation ("YatzyGame_WinnerPoints"); }
		}
	}
}
