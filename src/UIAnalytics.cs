/*
 * Sends one custom analytics event when this UI element is clicked, if analytics is enabled and
 * the event isn't None.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIAnalytics : MonoBehaviour, IPointerClickHandler 
{
	[Header("Analytics")]
    public bool useAnalytics;
    public AnalyticsSimpleEvents analyticEvent;

	public void OnPointerClick(PointerEventData eventData)
	{
        if (useAnalytics && analyticEvent != AnalyticsSimpleEvents.None)
        {
            AnalyticsUtils.CustomEvent( analyticEvent );
        }
    }
}
