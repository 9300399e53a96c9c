/*
 * Profile record for one user that is built with defaults, filled from server JSON, and then
 * compared, cloned and printed. The constructor sets Id to -1, turns on notifications and sounds,
 * and stamps TimeStampRegister with the current time. FromJSON keeps each of these defaults
 * whenever its key is missing. LastBadge is handled as a nested BadgeData in Equals, Clone and
 * ToString.
 */
using System;
using Boomlagoon.JSON;
using Branono;

namespace SocialReward
{
    public class UserData
    {
        public UserData()
        {
            // Id stays -1 until FromJSON reads an id key.
            Id = -1;
            FacebookId = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            Email = string.Empty;
            Phone = string.Empty;
            IsCustomer = false;
            LocalNotificationsEnable = true;
            SoundsEnable = true;
            Points = 0;
            Credits = 0;
            Rank = 0;
            LastBadge = null;
            IsMe = false;
			// The default registration time is now, unless FromJSON later reads
			// timestamp_register.
			TimeStampRegister = (int)DateUtils.TimeStamp();
            NewLetter = false;
            CampaignsPlayedCount = 0;
        }

        public int          Id                          {get; set;}
        public string       FacebookId                  {get; set;}
        public string       FirstName                   {get; set;}
        public string       LastName                    {get; set;}
        public string       Email                       {get; set;}
        public string       Phone                       {get; set;}
        public bool         IsCustomer                  {get; set;}
        public bool         LocalNotificationsEnable    {get; set;}
        public bool         SoundsEnable                {get; set;}
        public int          Points                      {get; set;}
        public int          Credits                     {get; set;}
        public int          Rank                        {get; set;}
        public BadgeData    LastBadge                   {get; set;}
		/// <summary>
		/// IsMe is not read from JSON; UserModel.Create sets it for the local user.
		/// </summary>
		public bool 		IsMe 						{get; set;}
		public int          TimeStampRegister          	{get; set;}
        public bool         NewLetter                   {get; set;}
        public int          CampaignsPlayedCount        {get; set;}

        public void FromJSON(JSONObject oJSON)
        {
            // Only keys present in the JSON overwrite fields, so calling this on a filled object
            // merges the new data into it. Most integers go through Convert.ToInt32, which rounds,
            // while timestamp_register and nb_campaigns use an (int) cast, which truncates. So 2.7
            // becomes 3 for points but 2 for nb_campaigns.
            if (oJSON.ContainsKey("id")) Id = Convert.ToInt32(oJSON.GetNumber("id"));
            if (oJSON.ContainsKey("facebook_id")) FacebookId = oJSON.GetString("facebook_id");
            if (oJSON.ContainsKey("firstname")) FirstName = oJSON.GetString("firstname");
            if (oJSON.ContainsKey("lastname")) LastName = oJSON.GetString("lastname");
            if (oJSON.ContainsKey("email")) Email = oJSON.GetString("email");
            if (oJSON.ContainsKey("phone")) Phone = oJSON.GetString("phone");
            if (oJSON.ContainsKey("is_customer")) IsCustomer = oJSON.GetBoolean("is_customer");
            if (oJSON.ContainsKey("local_notifications_enable")) LocalNotificationsEnable = oJSON.GetBoolean("local_notifications_enable");
            if (oJSON.ContainsKey("sounds_enable")) SoundsEnable = oJSON.GetBoolean("sounds_enable");
            if (oJSON.ContainsKey("points")) Points = Convert.ToInt32(oJSON.GetNumber("points"));
            if (oJSON.ContainsKey("credits")) Credits = Convert.ToInt32(oJSON.GetNumber("credits"));
            if (oJSON.ContainsKey("rank")) Rank = Convert.ToInt32(oJSON.GetNumber("rank"));
            // A nested last_badge object is parsed by BadgeData.FromJSON; when the key is absent,
            // the previous badge or null stays.
            if (oJSON.ContainsKey("last_badge")) LastBadge = BadgeData.FromJSON(oJSON.GetObject("last_badge"));
            if (oJSON.ContainsKey("timestamp_register")) TimeStampRegister = (int)oJSON.GetNumber("timestamp_register");
            if (oJSON.ContainsKey("optin")) NewLetter = oJSON.GetBoolean("optin");
            if (oJSON.ContainsKey("nb_campaigns")) CampaignsPlayedCount = (int)oJSON.GetNumber("nb_campaigns");
            // A facebook_id of "0" is stored as empty, which UserModel.Create then treats as no
            // Facebook id.
            if (FacebookId == "0") FacebookId = string.Empty;
        }

        /// <summary>
        /// This is an overload, not an override of object.Equals. It compares every field except
        /// CampaignsPlayedCount, so two users that differ only in that count are equal.
        /// </summary>
        public bool Equals(UserData user)
        {
            if (user == null) return false;
            if (this.Id != user.Id) return false;
            if (this.FacebookId != user.FacebookId) return false;
            if (this.FirstName != user.FirstName) return false;
            if (this.LastName != user.LastName) return false;
            if (this.Email != user.Email) return false;
            if (this.Phone != user.Phone) return false;
            if (this.IsCustomer != user.IsCustomer) return false;
            if (this.LocalNotificationsEnable != user.LocalNotificationsEnable) return false;
            if (this.SoundsEnable != user.SoundsEnable) return false;
            if (this.Points != user.Points) return false;
            if (this.Credits != user.Credits) return false;
            if (this.Rank != user.Rank) return false;
            // Both badges null counts as equal, and only one null counts as unequal. The next line
            // relies on BadgeData.Equals returning false for a null argument.
            if (this.LastBadge == null && user.LastBadge != null) return false;
            if (this.LastBadge != null && !this.LastBadge.Equals(user.LastBadge)) return false;
            if (this.IsMe != user.IsMe) return false;
            if (this.TimeStampRegister != user.TimeStampRegister) return false;
            if (this.NewLetter != user.NewLetter) return false;
            return true;
        }

        /// <summary>
        /// LastBadge is cloned, so the copy does not share the badge object; the strings are
        /// shared, which is harmless because strings are immutable.
        /// </summary>
        public UserData Clone()
        {
            return new UserData
            {
                Id = this.Id,
                FacebookId = this.FacebookId,
                FirstName = this.FirstName,
                LastName = this.LastName,
                Email = this.Email,
                Phone = this.Phone,
                IsCustomer = this.IsCustomer,
                LocalNotificationsEnable = this.LocalNotificationsEnable,
                SoundsEnable = this.SoundsEnable,
                Points = this.Points,
                Credits = this.Credits,
                Rank = this.Rank,
                LastBadge = (this.LastBadge == null ? null : this.LastBadge.Clone()),
                IsMe = this.IsMe,
                TimeStampRegister = this.TimeStampRegister,
                NewLetter = this.NewLetter,
                CampaignsPlayedCount = this.CampaignsPlayedCount
            };
        }

        /// <summary>
        /// Strings appear only when non-empty, and LastBadge only when set, with its own ToString
        /// nested inline. Id and every number and boolean are always printed, joined by " - ".
        /// </summary>
        public override string ToString()
        {
            string tmp = string.Empty;

            tmp += (tmp != string.Empty ? " - " : string.Empty) + "Id: " + this.Id;
            if (!string.IsNullOrEmpty(this.FacebookId)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "FacebookId: " + this.FacebookId;
            if (!string.IsNullOrEmpty(this.FirstName)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "FirstName: " + this.FirstName;
            if (!string.IsNullOrEmpty(this.LastName)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "LastName: " + this.LastName;
            if (!string.IsNullOrEmpty(this.Email)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Email: " + this.Email;
            if (!string.IsNullOrEmpty(this.Phone)) tmp += (tmp != string.Empty ? " - " : string.Empty) + "Phone: " + this.Phone;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "IsCustomer: " + this.IsCustomer;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "LocalNotificationsEnable: " + this.LocalNotificationsEnable;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "SoundsEnable: " + this.SoundsEnable;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "Points: " + this.Points;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "Credits: " + this.Credits;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "Rank: " + this.Rank;
            if (this.LastBadge != null) tmp += (tmp != string.Empty ? " - " : string.Empty) + "LastBadge: " + this.LastBadge.ToString();
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "IsMe: " + this.IsMe;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "TimeStampRegister: " + this.TimeStampRegister;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "NewLetter : " + this.NewLetter;
            tmp += (tmp != string.Empty ? " - " : string.Empty) + "CampaignsPlayedCount : " + this.CampaignsPlayedCount;

            return tmp;
        }
    }
}
