/*
 * Carries one app request: message, recipients, filters, excluded ids, recipient limit, extra
 * data, title, an Open Graph action type with object id, and a result callback. The mobile adapter
 * forwards everything except ActionType and ObjectId, while the web adapter uses only message,
 * title, recipients, action type and object id.
 */
using System;
using System.Collections.Generic;

using Facebook.Unity;

namespace Branono.Services
{
    public class FacebookAppRequestData : IFacebookData
    {
        public FacebookAppRequestData(string message, OGActionType actionType, string objectId, String[] to, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null) {
            Message = message;
            ActionType = actionType;
            ObjectId = objectId;

            To = to;
            Filters = filters;
            ExcludeIds = excludeIds;
            MaxRecipients = maxRecipients;
            Data = data;
            Title = title;

            Callback = callback;
        }

        public string Message { get; set; }
        public string[] To { get; set; }
        public List<object> Filters { get; set; }
        public string[] ExcludeIds { get; set; }
        public int? MaxRecipients { get; set; }
        public string Data { get; set; }
        public string Title { get; set; }

        public FacebookDelegate<IAppRequestResult> Callback { get; set; }

        public OGActionType ActionType { get; set; }
        public string ObjectId { get; set; }
    }
}
