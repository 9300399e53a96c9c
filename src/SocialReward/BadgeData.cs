/*
 * Plain record for one badge that is read from a JSON object and compared, copied and printed
 * field by field. FromJSON sets only the keys that are present, so absent keys keep the defaults
 * of 0, null and false.
 */
using System;
using Boomlagoon.JSON;

namespace SocialReward
{
    public class BadgeData {

        public BadgeData(){}

        public int Id { get; set; }
        public string Label { get; set; }
        public string Infos { get; set; }
        public string Social { get; set; }
        public string Image { get; set; }
        public string Action { get; set; }
        public bool IsLocked { get; set; }

        /// <summary>
        /// Field-by-field value comparison in which null and empty strings count as different. This
        /// is an overload rather than an override of object.Equals, so object.Equals and
        /// collections still compare references.
        /// </summary>
        public bool Equals(BadgeData badge)
        {
            if (badge == null) return false;
            if (this.Id != badge.Id) return false;
            if (this.Label != badge.Label) return false;
            if (this.Infos != badge.Infos) return false;
            if (this.Social != badge.Social) return false;
            if (this.Image != badge.Image) return false;
            if (this.Action != badge.Action) return false;
            if (this.IsLocked != badge.IsLocked) return false;
            return true;
        }

        public BadgeData Clone()
        {
            BadgeData b = new BadgeData();

            b.Id = this.Id;

            // Null or empty strings are not copied, so the clone holds null for them.
            if (!string.IsNullOrEmpty(this.Label)) b.Label = this.Label;
            if (!string.IsNullOrEmpty(this.Infos)) b.Infos = this.Infos;
            if (!string.IsNullOrEmpty(this.Social)) b.Social = this.Social;
            if (!string.IsNullOrEmpty(this.Image)) b.Image = this.Image;
            if (!string.IsNullOrEmpty(this.Action)) b.Action = this.Action;
            b.IsLocked = this.IsLocked;

            return b;
        }

        public override string ToString()
        {
            string tmp = string.Empty;

            // A " - " separator is added once the text is non-empty. For example, Id 3 with Label
            // "Gold", unlocked and no other strings, gives "Id: 3 - Label: Gold - IsLocked:
            // False".
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "Id: " + this.Id;
            if (!string.IsNullOrEmpty(this.Label)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Label: " + this.Label;
            if (!string.IsNullOrEmpty(this.Infos)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Infos: " + this.Infos;
            if (!string.IsNullOrEmpty(this.Social)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Social: " + this.Social;
            if (!string.IsNullOrEmpty(this.Image)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Image: " + this.Image;
            if (!string.IsNullOrEmpty(this.Action)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Action: " + this.Action;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "IsLocked: " + this.IsLocked;

            return tmp;
        }

        public static BadgeData FromJSON(JSONObject oJSON)
        {
            BadgeData b = new BadgeData();

            // Convert.ToInt32 rounds a fractional number to the nearest integer, with halves going
            // to even, so 2.5 becomes 2; a value outside int range throws OverflowException.
            if (oJSON.ContainsKey("id")) b.Id = Convert.ToInt32(oJSON.GetNumber("id"));
            if (oJSON.ContainsKey("label")) b.Label = oJSON.GetString("label");
            if (oJSON.ContainsKey("infos")) b.Infos = oJSON.GetString("infos");
            if (oJSON.ContainsKey("social")) b.Social = oJSON.GetString("social");
            if (oJSON.ContainsKey("image")) b.Image = oJSON.GetString("image");
            if (oJSON.ContainsKey("action")) b.Action = oJSON.GetString("action");
            if (oJSON.ContainsKey("isLocked")) b.IsLocked = oJSON.GetBoolean("isLocked");

            return b;
        }
    }
}
