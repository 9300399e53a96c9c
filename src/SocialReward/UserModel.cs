/*
 * Holds the current user's profile and builds it from server JSON. Create reuses any existing
 * UserData, so FromJSON merges over earlier values. It then fills an empty first name, last name
 * or email from locally stored social values. The Facebook id is filled only when the stored
 * social type is facebook, and the result is flagged IsMe.
 */
using UnityEngine;
using Boomlagoon.JSON;
using SocialReward;
using Branono;

namespace SocialReward
{
    public class UserModel {

        #region Public Properties
        public UserData User {
            get;
            set;
        }

        #endregion

        #region Constructor
        public UserModel(){}
        #endregion

        #region Public Functions

        /// <summary>
        /// Creates a user from JSON object.
        /// </summary>
        public void Create(JSONObject o)
        {
            if (this.User == null){
                this.User = new UserData();
            }

            this.User.FromJSON(o);

            if (string.IsNullOrEmpty(this.User.FirstName)){
                this.User.FirstName = LocalSecurity.GetString("social_firstname");
            }

            if (string.IsNullOrEmpty(this.User.LastName)){
                this.User.LastName = LocalSecurity.GetString("social_lastname");
            }

            if (string.IsNullOrEmpty(this.User.Email)){
                this.User.Email = LocalSecurity.GetString("social_email");
            }

            // The stored social_id becomes FacebookId only for a facebook social type and only
            // when the JSON left the id empty.
            if (string.IsNullOrEmpty(this.User.FacebookId) &&
                LocalSecurity.GetString("social_type") == "facebook")
            {
                this.User.FacebookId = LocalSecurity.GetString("social_id");
            }

            this.User.IsMe = true;
        }
        #endregion
    }
}
