/*
 * Runs the local highscore screen. Start restores the dice count and rule set from PlayerPrefs
 * into toggle buttons. UpdateHighscore clears tableRoot and fills it with rows from
 * HighScoresStorage for the chosen combination, then stretches the table to at least the scroll
 * view's height. ScrollToTop forces a layout pass and pins the view to the top. The online
 * leaderboard depends on SocialLogin, and Update keeps that button's interactable state matched to
 * the login result every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HighscoreController : MonoBehaviour
{
    YatzyGameRules rulesValue;
    private bool isFiveDiceGame = true;
    public ToggleButtonImg dices;
    public ToggleButtonImg gametype;
    public ToggleButtonImg rules;

    public GameObject tableRoot;
    public GameObject row;
    public GameObject rowNoHighscore;
    SocialLogin socialLogin;
    public Scrollbar verticalScrollbar;

    public void Start()
    {
        // The fallback is the field's initial true, so a player with no saved setting gets the
        // five-dice table.
        isFiveDiceGame = PlayerPrefs.GetInt("YatzyGameConfig.isFiveDiceGame", isFiveDiceGame ? 1 : 0) == 1;
        // The default rule set comes from the locale: en_US gives US rules, and any other language
        // gives FI. A saved value overrides this default.
        YatzyGameRules rules = (PreciseLocale.GetLanguageID() == "en_US" ? YatzyGameRules.US : YatzyGameRules.FI);
        rulesValue = (YatzyGameRules)PlayerPrefs.GetInt("YatzyGameConfig.isUsRules", (int)rules);

        dices.SetSelectedIndex(isFiveDiceGame ? 0 : 1);
        // Toggle index 0 means FI rules and index 1 means US. UpdateHighscore reads the same
        // mapping back.
        this.rules.SetSelectedIndex(rulesValue == YatzyGameRules.FI ? 0 : 1);

        socialLogin = SocialLogin.GetSocialLogin();
        if (socialLogin.loginSuccesful)
        {
            gametype.GetButton(0).interactable = true;
        }
        else
        {
            gametype.GetButton(0).interactable = false;
            // Without a login the online button starts disabled and authentication begins. Update
            // enables the button once loginSuccesful turns true.
            socialLogin.Authenticate();
        }

        StartCoroutine(ScrollToTop());
    }

    public void UpdateHighscore()
    {
        for (int i = tableRoot.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(tableRoot.transform.GetChild(i).gameObject);
        }
        bool five = dices.selectedIndex == 0;
        bool us = rules.selectedIndex == 1;

        HighScoresStorage hss = new HighScoresStorage();

        int visibleEntries = 0;
        float endSum = 0;
        // Ranks are read from HIGHSCORE_TOP through HIGHSCORE_BOTTOM inclusive. Missing entries,
        // zero scores and AI players are skipped without leaving a gap.
        for (int i = HighScoresStorage.HIGHSCORE_TOP; i <= HighScoresStorage.HIGHSCORE_BOTTOM; ++i)
        {
            HighScoresEntry hse = hss.GetEntry(five, us, i);
            if (hse == null)
            {
                continue;
            }
            if (hse.playerscore == 0)
            {
                continue;
            }
            if (hse.playertype == YatzyPlayerType.AI)
            {
                continue;
            }
            GameObject g = Instantiate(row, tableRoot.transform) as GameObject;
            RectTransform rt = g.GetComponent<RectTransform>();
            Vector2 rowSize = rt.sizeDelta;
            rowSize.x = tableRoot.GetComponent<RectTransform>().sizeDelta.x;
            // The row's height is summed before its width is resized. The resize keeps y, so
            // endSum ends up as the total height of all rows.
            endSum += rt.sizeDelta.y;
            rt.sizeDelta = rowSize;
            rt.anchoredPosition = new Vector2(0, rt.anchoredPosition.y);

            // get date in correct format
            // Stored dates must be exactly yyyy-MM-dd; any other format throws here.
            DateTime date = DateTime.ParseExact(hse.date, "yyyy-MM-dd", CultureInfo.InvariantCulture);

            // The date is shown in the current culture's short date format.
            g.transform.GetChild(0).GetComponent<Text>().text = date.ToShortDateString();
            g.transform.GetChild(1).GetComponent<Text>().text = hse.playername;
            g.transform.GetChild(2).GetComponent<Text>().text = hse.playerscore.ToString();
            ++visibleEntries;
        }

        if (visibleEntries == 0)
        {
            // When no entry qualifies, a single placeholder row is shown instead of an empty
            // table.
            GameObject g = Instantiate(rowNoHighscore, tableRoot.transform) as GameObject;
            Vector2 rowSize = g.GetComponent<RectTransform>().sizeDelta;
            rowSize.x = tableRoot.GetComponent<RectTransform>().sizeDelta.x;
            g.GetComponent<RectTransform>().sizeDelta = rowSize;
        }

        ScrollRect scrollRect = verticalScrollbar.GetComponentInParent<ScrollRect>();
        float scrollHeight = scrollRect.GetComponent<RectTransform>().sizeDelta.y;
        Vector2 size = tableRoot.GetComponent<RectTransform>().sizeDelta;
        float oldEndSum = size.y;
        // The table is at least as tall as the viewport. For example, a viewport of 800 with three
        // rows of 100 gives 800, and twelve rows give 1200.
        size.y = Mathf.Max(scrollHeight, endSum);
        tableRoot.GetComponent<RectTransform>().sizeDelta = size;

        StartCoroutine(ScrollToTop());
    }

    IEnumerator ScrollToTop()
    {
        Canvas.ForceUpdateCanvases();
        VerticalLayoutGroup layoutGroup = tableRoot.GetComponent<VerticalLayoutGroup>();
        layoutGroup.CalculateLayoutInputHorizontal();
        layoutGroup.CalculateLayoutInputVertical();
        layoutGroup.SetLayoutHorizontal();
        layoutGroup.SetLayoutVertical();
        verticalScrollbar.GetComponentInParent<ScrollRect>().StopMovement();
        verticalScrollbar.GetComponentInParent<ScrollRect>().velocity = Vector2.zero;
        verticalScrollbar.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        verticalScrollbar.value = 1;
        // The top position is set again after one frame has passed.
        yield return null;
        verticalScrollbar.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        verticalScrollbar.value = 1;
    }

    public void MainMenu()
    {
        FindObjectOfType<YatzySceneLoader>().PopScene();
    }

    public void ShowOnlineHighscore()
    {
        // The leaderboard opens only when all four conditions hold. Otherwise the tap does
        // nothing.
        if (socialLogin != null && socialLogin.loginSuccesful && Social.Active.localUser.authenticated && FindObjectOfType<YatzyAchievements>().IsLoaded)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void Update()
    {
        gametype.GetButton(0).interactable = socialLogin != null && socialLogin.loginSuccesful;
        this.gametype.SetSelectedIndex(1);
    }
}
