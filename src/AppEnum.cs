using UnityEngine;

/// <summary>
/// Event hiding a view, with RemoveViewData.
/// </summary>
public enum RemoveViewEvent: int{ REMOVE };
/// <summary>
/// Events scheduling or cancelling the local reminders.
/// </summary>
public enum NotificationEvent: int{ ADD_LOCAL_NOTIFICATIONS, REMOVE_LOCAL_NOTIFICATIONS };
/// <summary>
/// Signals of the header view.
/// </summary>
public enum HeaderEnum: int{ CLICK_BACK };
/// <summary>
/// Ranking periods; RankData turns them into the names sent to the server.
/// </summary>
public enum RankPeriod: int{ ALL, MONTH, WEEK, DAY };
