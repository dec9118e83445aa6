/*
 * Sends Unity Analytics custom events, using the enum member's name as the event name. The int and
 * float forms attach their number under the key "value". None only marks buttons that send
 * nothing, because Scenes.Button switches analytics off for it.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public enum AnalyticsSimpleEvents { None, main_menu_play, main_menu_credits, main_menu_quit, player_selector_play, player_selector_back, credits_back }

public enum AnalyticsIntEvents { basic_mode_player_ball_touches }

public enum AnalyticsFloatEvents { basic_mode_time_playing, dont_touch_player_time_playing }

public static class AnalyticsUtils {
	public static void CustomEvent(AnalyticsSimpleEvents analyticsEvent) {
		Analytics.CustomEvent(analyticsEvent.ToString());
	}

	public static void CustomEvent(AnalyticsIntEvents analyticsEvent, int value) {
		Analytics.CustomEvent(analyticsEvent.ToString(), new Dictionary<string, object> { { "value", value } });
	}

	public static void CustomEvent(AnalyticsFloatEvents analyticsEvent, float value) {
		Analytics.CustomEvent(analyticsEvent.ToString(), new Dictionary<string, object> { { "value", value } });
	}
}
