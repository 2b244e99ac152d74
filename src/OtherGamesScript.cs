/*
 * Makes a list entry open a store page for androidID when clicked, while passing drags to the
 * enclosing ScrollRect so the list still scrolls. An entry with an empty androidID removes its
 * parent object in Awake, before any handler is set up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OtherGamesScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string ID;
    public string androidID;

    ScrollRect scrollView;

	// Use this for initialization
	void Awake ()
    {
        if(androidID == string.Empty)
        {
            Destroy(transform.parent.gameObject);
            return;
        }

        // Setup drag handler
        scrollView = GetComponentInParent<ScrollRect>();
        
        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();

        // The event you want to subscribe to - PointerClick
        EventTrigger.Entry onC = new EventTrigger.Entry();
        onC.eventID = EventTriggerType.PointerClick;

        // What will happen when you click
        onC.callback.AddListener((eventData) =>
        {
            gotoLink();
        });

        trigger.triggers.Add(onC);
    }

    public void gotoLink()
    {
        // The address is a fixed prefix plus androidID, logged before it is opened.
        string url = "http://play.google.com/store/apps/details?id=" + androidID;

        Debug.Log(url);

        Application.OpenURL(url);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollView != null)
        {
            // Pointing pointerDrag at the scroll view hands the rest of the drag to it; each drag
            // phase does the same.
            eventData.pointerDrag = scrollView.gameObject;

            scrollView.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (scrollView != null)
        {
            eventData.pointerDrag = scrollView.gameObject;

            scrollView.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (scrollView != null)
        {
            eventData.pointerDrag = scrollView.gameObject;

            scrollView.OnEndDrag(eventData);
        }
    }
}
