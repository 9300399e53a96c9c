/*
 * Record for one operation, loaded from JSON, then cloned, printed and turned into a URL by
 * GetUrl. FromJSON overwrites only the fields whose keys are present. Index and IsFinish are never
 * read from JSON and are left to the caller. GetUrl appends the token, the 1-based level number,
 * the points, the best points and every non-empty string entry of Infos. It adds display=mobile
 * unless Infos already supplies a display entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

namespace SocialReward
{
    public class OperationData
    {
        public OperationData()
        {
            // Index starts at 0, and GetUrl sends it as level_number = Index + 1.
            Index = 0;
        }

        public int          Index                       {get; set;}
        public bool         IsFinish                    {get; set;}
        public string       Id                          {get; set;}
        public string       AdbxId                      {get; set;}
        public string       Name                        {get; set;}
        public int          Status                      {get; set;}
        public string       Action                      {get; set;}
        public string       Theme                       {get; set;}
        public int          Points                      {get; set;}
        public int          BestPoints                  {get; set;}
        public bool         IsLocked                    {get; set;}
        public string       Link                        {get; set;}
        public string       Banner                      {get; set;}
        public string       Date                        {get; set;}
        public string       Token                       {get; set;}
		/// <summary>
		/// Extra key/value pairs that GetUrl appends to the link; Clone shares this object rather
		/// than copying it.
		/// </summary>
		public JSONObject   Infos						{get; set;}

        public string GetUrl()
        {
            bool addDisplay = false;
            // Example: Link "page", Token "t", Index 0, Points 5 and BestPoints 9 give
            // page?token=t&level_number=1&points_number=5&best_points_number=9. A Link that
            // already has '?' is continued with '&' instead. Link must be non-null here, and Token
            // is not URL-escaped.
            string link = Link + (Link.Contains("?") ? "&" : "?") + "token=" + this.Token + "&level_number=" + (Index + 1) + "&points_number=" + Points.ToString() + "&best_points_number=" + BestPoints.ToString();

            if (Infos != null)
            {
                foreach (KeyValuePair<string, JSONValue> pair in Infos)
                {
				    if (!string.IsNullOrEmpty (pair.Key) && !string.IsNullOrEmpty (pair.Value.Str)) {
					    link += "&" + pair.Key + "=" + WWW.EscapeURL (pair.Value.Str);
					    // An Infos entry named display takes the place of the default
					    // display=mobile added below.
					    if (pair.Key == "display")
						    addDisplay = true;
				    }
                }
            }

            // By this point link always contains '?', so the default is always joined with '&'.
            if (!addDisplay)
                link += (link.Contains("?") ? "&" : "?") + "display=mobile";

            return link;
        }

        public void FromJSON(JSONObject oJSON)
        {
            // JSON keys are snake_case, for example operation_token maps to Token and is_locked to
            // IsLocked. Numeric keys go through Convert.ToInt32, which rounds fractions and throws
            // on values beyond int range.
            if (oJSON.ContainsKey("id")) Id = oJSON.GetString("id");
            if (oJSON.ContainsKey("adbx_id")) AdbxId = oJSON.GetString("adbx_id");
            if (oJSON.ContainsKey("name")) Name = oJSON.GetString("name");
            if (oJSON.ContainsKey("status")) Status = Convert.ToInt32(oJSON.GetNumber("status"));
            if (oJSON.ContainsKey("action")) Action = oJSON.GetString("action");
            if (oJSON.ContainsKey("theme")) Theme = oJSON.GetString("theme");
            if (oJSON.ContainsKey("points")) Points = Convert.ToInt32(oJSON.GetNumber("points"));
            if (oJSON.ContainsKey("best_points")) BestPoints = Convert.ToInt32(oJSON.GetNumber("best_points"));
            if (oJSON.ContainsKey("is_locked")) IsLocked = oJSON.GetBoolean("is_locked");
            if (oJSON.ContainsKey("link")) Link = oJSON.GetString("link");
            if (oJSON.ContainsKey("banner")) Banner = oJSON.GetString("banner");
            if (oJSON.ContainsKey("date")) Date = oJSON.GetString("date");
            if (oJSON.ContainsKey("operation_token")) Token = oJSON.GetString("operation_token");
            if (oJSON.ContainsKey("infos")) Infos = oJSON.GetObject("infos");
        }

        /// <summary>
        /// Also copies Index and IsFinish, which FromJSON cannot restore. Empty strings come across
        /// as null, and Infos is the same instance in both objects.
        /// </summary>
        public OperationData Clone()
        {
            OperationData o = new OperationData();

            o.Index = Index;
            o.IsFinish = IsFinish;
            if (!string.IsNullOrEmpty(Id)) o.Id = Id;
            if (!string.IsNullOrEmpty(AdbxId)) o.AdbxId = AdbxId;
            if (!string.IsNullOrEmpty(Name)) o.Name = Name;
            o.Status = Status;
            if (!string.IsNullOrEmpty(Action)) o.Action = Action;
            if (!string.IsNullOrEmpty(Theme)) o.Theme = Theme;
            o.Points = Points;
            o.BestPoints = BestPoints;
            o.IsLocked = IsLocked;
            if (!string.IsNullOrEmpty(Link)) o.Link = Link;
            if (!string.IsNullOrEmpty(Banner)) o.Banner = Banner;
            if (!string.IsNullOrEmpty(Date)) o.Date = Date;
            if (!string.IsNullOrEmpty(Token)) o.Token = Token;
            o.Infos = Infos;

            return o;
        }

        /// <summary>
        /// Index, IsFinish, Status and Points are always printed, while BestPoints is not printed
        /// at all. String fields and Infos appear only when non-empty or set.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;

            result += (result != string.Empty ? " - " : string.Empty) + "Index: " + Index;
            result += (result != string.Empty ? " - " : string.Empty) + "IsFinish: " + IsFinish;
            if (!string.IsNullOrEmpty(Id)) result += (result != string.Empty ? " - " : string.Empty) + "Id: " + Id;
            if (!string.IsNullOrEmpty(AdbxId)) result += (result != string.Empty ? " - " : string.Empty) + "AdbxId: " + AdbxId;
            if (!string.IsNullOrEmpty(Name)) result += (result != string.Empty ? " - " : string.Empty) + "Name: " + Name;
            result += (result != string.Empty ? " - " : string.Empty) + "Status: " + Status;
            if (!string.IsNullOrEmpty(Action)) result += (result != string.Empty ? " - " : string.Empty) + "Action: " + Action;
            if (!string.IsNullOrEmpty(Theme)) result += (result != string.Empty ? " - " : string.Empty) + "Theme: " + Theme;
            result += (result != string.Empty ? " - " : string.Empty) + "Points: " + Points;
            if (!string.IsNullOrEmpty(Link)) result += (result != string.Empty ? " - " : string.Empty) + "Link: " + Link;
            if (!string.IsNullOrEmpty(Banner)) result += (result != string.Empty ? " - " : string.Empty) + "Banner: " + Banner;
            if (!string.IsNullOrEmpty(Date)) result += (result != string.Empty ? " - " : string.Empty) + "Date: " + Date;
            if (!string.IsNullOrEmpty(Token)) result += (result != string.Empty ? " - " : string.Empty) + "Token: " + Token;
			if (Infos!=null) result += (result != string.Empty ? " - " : string.Empty) + "Infos: " + Infos.ToString();

            return result;
        }
    }
}
