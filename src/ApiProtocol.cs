/*
 * Names the API calls as events, where each request such as LOGIN has a matching ON_ result event,
 * and declares the callback that receives parsed JSON data.
 */
using UnityEngine;
using Boomlagoon.JSON;

public enum ApiEvent: int{ LOGIN, GET_PROFIL, GET_RANKING, GET_USER, GET_OPERATIONS, GET_BADGES, GET_BADGE_DETAILS, SET_USER, GET_RANK, GET_MY_RANK, START_OPERATION, ON_LOGIN, ON_GET_RANKING, ON_GET_PROFIL, ON_GET_USER, ON_GET_OPERATIONS, ON_GET_BADGES, ON_GET_BADGE_DETAILS, ON_SET_USER, ON_GET_RANK, ON_GET_MY_RANK, ON_START_OPERATION, ON_EXECUTE_DEEPLINK };
public delegate void ApiDelegate(JSONObject data);
