/*
 * Drives one player's entry in a player list. It shows localized quick-chat phrases in a speech
 * bubble that fades in, holds and fades out, and it plays smiley animator triggers. It swaps the
 * avatar for a robot image when the player goes offline, and it passes waiting and countdown state
 * to a child CountDownTimer. Awake must run before any chat arrives, since it captures the text
 * margin, finds the canvas and timer, hides the bubble and loads the phrase translations.
 * SetChatMessageTxt sizes the text and bubble from the measured phrase width and then restarts the
 * ChatBoxAnim coroutine; its handle in chatBoxAnim lets a newer message cancel an older fade.
 */
using UnityEngine.UI;
using UnityEngine;
using I2.Loc;
using System.Collections;
using System;

public class PlayerListObject : MonoBehaviour
{

    /// <summary>
    /// Only its final character is read, and MarkPlayerOffline needs it to be a digit so it can
    /// parse it.
    /// </summary>
    public string playerSpriteId;
    public Text playerName;
    public Image playerSprite;
    public Image playerColor;
    public Color offlineColor;
    public Animator smileyAnimator;
    public Text chatText;
    public Image chatBubble;
    public float textMargin;
    public Canvas canvas;
    /// <summary>
    /// Handle of the running fade coroutine; it is null when no bubble is showing, so a new message
    /// knows whether an old fade must be stopped first.
    /// </summary>
    Coroutine chatBoxAnim;
    public CountDownTimer countDownTimer;
    public StartLabel startLabel;
    /// <summary>
    /// English defaults, replaced in Awake by the I2 Localization translations of the terms with
    /// the same names.
    /// </summary>
    public string YatzyGame_ChatWellPlayed = "Well played!";
    public string YatzyGame_ChatGoodLuck = "Good luck!";
    public string YatzyGame_ChatThanks = "Thanks!";
    public string YatzyGame_ChatWow = "Wow!";
    public string YatzyGame_ChatGoodGame = "Good game!";
    public string YatzyGame_ChatOops = "Oops!";
    public string YatzyGame_ChatZzzz = "Zzzz ...";


    public void Awake()
    {
        startLabel = GetComponentInChildren<StartLabel>();

        // The text's local x offset is used as the padding between the bubble edge and the text,
        // and it is later added on both sides of the bubble width.
        textMargin = chatText.rectTransform.localPosition.x;
        chatBubble.gameObject.SetActive(false);
        canvas = GetComponentInParent<Canvas>();
        countDownTimer = GetComponentInChildren<CountDownTimer>();

        //Set alpha to 0
        var chatBubbleColor = chatBubble.color;
        chatBubbleColor.a = 0;
        chatBubble.color = chatBubbleColor;

        //Set alpha to 0
        var textColor = chatText.color;
        textColor.a = 0;
        chatText.color = textColor;

        // The phrases are read only here, so they follow the language that is active when Awake
        // runs.
        SetTexts();
    }
    private void SetTexts()
    {
        YatzyGame_ChatWellPlayed = LocalizationManager.GetTermTranslation("YatzyGame_ChatWellPlayed");
        YatzyGame_ChatGoodLuck = LocalizationManager.GetTermTranslation("YatzyGame_ChatGoodLuck");
        YatzyGame_ChatThanks = LocalizationManager.GetTermTranslation("YatzyGame_ChatThanks");
        YatzyGame_ChatWow = LocalizationManager.GetTermTranslation("YatzyGame_ChatWow");
        YatzyGame_ChatGoodGame = LocalizationManager.GetTermTranslation("YatzyGame_ChatGoodGame");
        YatzyGame_ChatOops = LocalizationManager.GetTermTranslation("YatzyGame_ChatOops");
        YatzyGame_ChatZzzz = LocalizationManager.GetTermTranslation("YatzyGame_ChatZzzz");
    }

    public void MarkPlayerOffline()
    {
        AvatarImages ai = FindObjectOfType<AvatarImages>();
        string avatarName;
        if (!string.IsNullOrEmpty(playerSpriteId))
        {
            // Picks one of three robot images from the last digit of the sprite id: an id ending
            // in "7" gives 7 % 3 = 1, plus 1, so "avatar-robot-2". A last character that is not a
            // digit makes int.Parse throw.
            avatarName = "avatar-robot-" + (((int.Parse((playerSpriteId.Substring(playerSpriteId.Length - 1)))) % 3) + 1);
        }
        else
        {
            avatarName = "avatar-robot-1";
        }

        // The sprite is assigned in the callback, whenever LoadImage delivers it.
        ai.LoadImage(avatarName, sprite =>
        {
            playerSprite.sprite = sprite;
        });
    }

    public void ReceiveChatMessage(ChatMessage message)
    {
        // Unity cannot start a coroutine on an inactive object, so messages for a hidden entry are
        // dropped.
        if (!gameObject.activeInHierarchy)
            return;

        // Text phrases go to the bubble and smiley values fire animator triggers; any other value
        // does nothing.
        switch (message)
        {
            case ChatMessage.WellPlayed:
                SetChatMessageTxt(YatzyGame_ChatWellPlayed);
                break;
            case ChatMessage.GoodLuck:
                SetChatMessageTxt(YatzyGame_ChatGoodLuck);
                break;
            case ChatMessage.Thanks:
                SetChatMessageTxt(YatzyGame_ChatThanks);
                break;
            case ChatMessage.Wow:
                SetChatMessageTxt(YatzyGame_ChatWow);
                break;
            case ChatMessage.GoodGame:
                SetChatMessageTxt(YatzyGame_ChatGoodGame);
                break;
            case ChatMessage.Oops:
                SetChatMessageTxt(YatzyGame_ChatOops);
                break;
            case ChatMessage.Zzzz:
                SetChatMessageTxt(YatzyGame_ChatZzzz);
                break;
            case ChatMessage.SmileyAngry:
                smileyAnimator.SetTrigger("Angry");
                break;
            case ChatMessage.SmileyCry:
                smileyAnimator.SetTrigger("Cry");
                break;
            case ChatMessage.SmileyLaugh:
                smileyAnimator.SetTrigger("Grin");
                break;
            case ChatMessage.SmileyTounge:
                smileyAnimator.SetTrigger("SmileTounge");
                break;
            case ChatMessage.SmileySurprice:
                smileyAnimator.SetTrigger("SmileSurprice");
                break;
        }
    }

    void SetChatMessageTxt(string message)
    {
        // Measuring within a 1000 by 1000 area gives the phrase's preferred single-line width.
        var generationSettings = chatText.GetGenerationSettings(new Vector2(1000, 1000));
        float preferedLength;
        if (chatText.cachedTextGeneratorForLayout != null)
        {
            preferedLength = chatText.cachedTextGeneratorForLayout.GetPreferredWidth(message, generationSettings);
        }
        else
        {
            TextGenerator textGenerator = new TextGenerator();
            preferedLength = textGenerator.GetPreferredWidth(message, generationSettings);
        }

        // The measured width is in screen pixels; dividing by the canvas scale turns it into local
        // units, so 200 px at scale 2 gives 100.
        preferedLength /= this.canvas.transform.localScale.x;

        chatText.text = message;
        // Continuing that example with textMargin 10: the text becomes 101 wide and the bubble 100
        // + 2 × 10 = 120.
        chatText.rectTransform.sizeDelta = new Vector2(preferedLength + 1, chatText.rectTransform.sizeDelta.y);
        chatBubble.rectTransform.sizeDelta = new Vector2(preferedLength + 2 * textMargin, chatBubble.rectTransform.sizeDelta.y);
        chatBubble.gameObject.SetActive(true);

        // Stopping the running fade keeps the old coroutine from later hiding the bubble that now
        // holds the new message; the new fade starts its timing afresh.
        if (chatBoxAnim != null)
        {
            StopCoroutine(chatBoxAnim);
        }

        chatBoxAnim = StartCoroutine(ChatBoxAnim());
    }

    IEnumerator ChatBoxAnim()
    {
        float fadeIn = 0.05f;
        float fadeOut = 0.25f;
        Color chatBubbleColor = chatBubble.color;
        Color chatTextColor = chatText.color;
        // Time starts at one frame's delta, so the first frame is already partly visible; the
        // fade-in lasts 0.05 s, so at 0.025 s alpha is 0.5.
        float time = Time.deltaTime;
        while (time < fadeIn)
        {
            chatBubbleColor.a = time / fadeIn;
            chatTextColor.a = time / fadeIn;
            chatBubble.color = chatBubbleColor;
            chatText.color = chatTextColor;

            yield return null;
            time += Time.deltaTime;
        }

        // Alpha is set to exactly 1 here because the loop exits before reaching it.
        chatBubbleColor.a = 1;
        chatTextColor.a = 1;
        chatBubble.color = chatBubbleColor;
        chatText.color = chatTextColor;

        yield return new WaitForSeconds(3f);

        time = 0;
        while (time < fadeOut)
        {
            // The fade-out runs over 0.25 s after a 3 s hold; at 0.125 s alpha is 1 - 0.5 = 0.5.
            chatBubbleColor.a = 1 - time / fadeOut;
            chatTextColor.a = 1 - time / fadeOut;

            chatBubble.color = chatBubbleColor;
            chatText.color = chatTextColor;

            yield return null;
            time += Time.deltaTime;
        }

        chatBubbleColor.a = 0;
        chatTextColor.a = 0;

        chatBubble.color = chatBubbleColor;
        chatText.color = chatTextColor;
        chatBubble.gameObject.SetActive(false);
        // Cleared so the next SetChatMessageTxt sees that no fade is running.
        chatBoxAnim = null;
    }

    public void SetWaiting(bool b, int index)
    {
        // The timer is looked up again in case Awake did not find it.
        if (countDownTimer == null)
        {
            countDownTimer = GetComponentInChildren<CountDownTimer>();
        }

        if (b)
        {
            if (playerSprite != null)
            {
                playerSprite.enabled = false;
            }
            // While waiting, the avatar image is hidden, and Animate receives index / 16 only when
            // the timer object is active in the hierarchy.
            if (countDownTimer != null && countDownTimer.gameObject.activeInHierarchy)
            {
                countDownTimer.Animate(index / 16.0f);
            }
        }
        else
        {
            if (playerSprite != null)
            {
                playerSprite.enabled = true;
            }
            if (countDownTimer != null)
            {
                countDownTimer.StopAnimate();
            }
        }
    }

    public bool IsWaiting()
    {
        // Relies on countDownTimer being set; there is no null check here.
        return this.countDownTimer.IsAnimating();
    }

    public void StartCountDown(int seconds, Action<CountDownTimer> onFinish)
    {
        // The timer image is enabled before counting so the countdown shows; StopCountDown hides
        // it again after stopping and resetting.
        countDownTimer.image.enabled = true;
        countDownTimer.CountdownFrom(seconds, onFinish);
    }

    public void StopCountDown()
    {
        countDownTimer.Stop();
        countDownTimer.Reset();
        countDownTimer.image.enabled = false;
    }
}
