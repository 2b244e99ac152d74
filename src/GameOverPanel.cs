/*
 * Shows and hides the end-of-game panel. ShowGameOverPanel fills up to four player slots, labels
 * the banner, tints and starts the winner particles, and starts or hides the countdown.
 * HideGameOverPanel turns the panel, background and particles back off. Labels come from
 * localisation terms whose keys are set as fields. When the countdown ends, the network timer is
 * swapped for a back-to-menu image, and the Photon connection is dropped unless
 * GUIAdController.adShowing is set.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {
	public Image P1Image;
	public Image P2Image;
	public Image P3Image;
	public Image P4Image;

	public Text P1Name;
	public Text P2Name;
	public Text P3Name;
	public Text P4Name;

	public Text P1Score;
	public Text P2Score;
	public Text P3Score;
	public Text P4Score;

	public Image Banner;
	public Text BannerLabel;
	public ParticleSystem particles;
	public GUIParticles guiParticles;
	public bool AddPointsTxtForFirst = false;
	public CountDownTimer countDownTimer;

	public Sprite[] bannerSprites;
	public Animator animator;
	public ScoreTableBackground scoreTableBackground;

	private string YatzyGame_WinnerPoints {
		get {
			return LocalizationManager.GetTermTranslation(WinnerPointsKey);
		}
	}
	private string YatzyGame_NumberOfWinner {
		get {
			return LocalizationManager.GetTermTranslation(NumberOfWinnerKey);
		}
	}
	public string WinnerPointsKey;
	public string NumberOfWinnerKey;

	public CountDownTimer networkGameOverTimers;
	public Image networkGameOverToMenu;
	public bool timeOut = false;

	public YatzyGUIController controller;

	public GameObject backgroundPanel;

	public GameObject[] hideObjects;
	
	
	public void Awake() {
		controller = FindObjectOfType<YatzyGUIController>();
	}


	public void ShowGameOverPanel(Sprite[] sprites, string[] names, int[] scores, int countDown, int winnerColor, int numberOfWinners) {
		if(backgroundPanel)
			backgroundPanel.SetActive(true);

		if (hideObjects != null)
		{
			foreach (GameObject obj in hideObjects)
			{
				obj.SetActive(false);
			}
		}

		// Player count comes from sprites, so names and scores need at least as many entries.
		// Players beyond the fourth are not shown, and slots past the count are hidden.
		int numberOfPlayers = sprites.Length;

		var images = new Image[] {P1Image, P2Image, P3Image, P4Image};
		var playerNames = new Text[] {P1Name, P2Name, P3Name, P4Name};
		var playerScore = new Text[] {P1Score, P2Score, P3Score, P4Score};

		for(int i = 0; i < 4; i++) {
			images[i].gameObject.SetActive(i < numberOfPlayers);
			playerNames[i].gameObject.SetActive(i < numberOfPlayers);
			playerScore[i].gameObject.SetActive(i < numberOfPlayers);
			if (i<numberOfPlayers) {
				images[i].sprite = sprites[i];
				playerNames[i].text = names[i];
				if (i == 0 && AddPointsTxtForFirst) {
					// The winner-points term is used as a format string, with the first player's
					// score as its argument.
					playerScore[i].text = string.Format(YatzyGame_WinnerPoints, scores[i]);
				} else {
					playerScore[i].text = scores[i].ToString();
				}
			}
		}

		if (BannerLabel != null) {
			BannerLabel.text = string.Format(YatzyGame_NumberOfWinner, numberOfWinners);
		}
		
		// The panel is activated before the particles are started and the animator flag is set.
		gameObject.SetActive(true);



		// A negative winnerColor leaves the particle colours and banner sprite unchanged;
		// otherwise it indexes both playerColors and bannerSprites.
		if(winnerColor >= 0) {
						Color[] colors = scoreTableBackground.playerColors;
			if (particles != null) {
				particles.startColor = colors[winnerColor];
			}

			if (guiParticles != null) {
				guiParticles.startColor = colors[winnerColor];
				guiParticles.endColor = new Color(colors[winnerColor].r, colors[winnerColor].g, colors[winnerColor].b, 0);
			}

		}
		// Particles play only for a single winner; setting time to 0 restarts the system from its
		// beginning.
		if (numberOfWinners == 1) {
			if (particles != null) {
				particles.gameObject.SetActive(true);
				particles.time = 0;
			}
			if (guiParticles != null) {
				guiParticles.gameObject.SetActive(true);
				guiParticles.EmitBurst(1,Vector3.zero,true);
			}
		}

		// Start coundown
		if(countDown > 0) {
			countDownTimer.Show();
			countDownTimer.CountdownFrom(countDown, (timer => 
			{
				// Every Text under the timers' parent is disabled, not just the timer's own.
				var allTextTransforms = networkGameOverTimers.transform.parent.GetComponentsInChildren<Text>();
				foreach (var allTextTransform in allTextTransforms)
				{
					allTextTransform.enabled = false;
				}
				networkGameOverTimers.gameObject.SetActive(false);
				networkGameOverToMenu.enabled = true;
				timeOut = true;
				if (!GUIAdController.adShowing)
				{
					PhotonNetwork.Disconnect();
				}
			}));
		} else {
			countDownTimer.Hide();
		}

		if (Banner != null && winnerColor >= 0) {
			Banner.sprite = bannerSprites[winnerColor];
		}

		if (animator != null)
		{
			animator.SetBool("enabled", true);
		}
	}

	public void HideGameOverPanel() {
		if(backgroundPanel)
			backgroundPanel.SetActive(false);
				countDownTimer.Stop();
				if (animator != null) {
					animator.SetBool("enabled", false);
				}
		gameObject.SetActive(false);
		if (particles != null) {
			particles.gameObject.SetActive(false);
		}
		if (guiParticles != null) {
			guiParticles.gameObject.SetActive(false);
		}
	}
}
