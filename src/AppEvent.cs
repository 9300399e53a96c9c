/*
 * Declares event identifiers for building each view, and for Facebook login and logout with their
 * result events.
 */
using UnityEngine;

public enum BuildViewEvent: int{ BACK, PROTECT, BACKGROUND, BADGE_DETAILS, BADGES, FOOTER, HEADER, MAP, OPERATION, PROFIL, RANKING, RULE, SPLASH, ON_BUILT };
public enum FacebookEvent: int{ LOGIN, LOGOUT, ON_LOGIN, ON_LOGOUT };
