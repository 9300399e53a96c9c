/*
 * Keeps ranking users in a list that RefreshUsers fills by rank. Users returns a copy as an array,
 * and HasDoublon reports whether any Id occurs twice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SocialReward;

namespace SocialReward
{
    public class RankingModel{

    private List<UserData> _Users = new List<UserData>();
    public RankingModel(){}
     
    public UserData[] Users 
    {
        get
        {
            return this._Users.ToArray();
        }
    }

    public void RefreshUsers(UserData[] users)
    {
        int lc = users.Length;
        int i = 0;
        while (lc-- > 0)
        {
            UserData user = users[i];
            // A rank beyond the current count is appended at the end, so ranks 1, 2, 3 sent to an
            // empty list fill slots 0, 1, 2, but a lone rank 5 lands in slot 0. A rank within the
            // count overwrites slot rank - 1, and a rank of 0 or below throws.
            if (user.Rank > this._Users.Count){
                this._Users.Add(users[i]);
            }
            else{
                this._Users[user.Rank - 1] = users[i];
            }
            i++;
        }
    }
    public void DeleteUsers()
    {
        this._Users = new List<UserData>();
    }

    public bool HasDoublon()
    {
        List<int> ids = new List<int>();
        int lc = _Users.Count;
        while (lc-- > 0)
        {
            if (ids.Contains(_Users[lc].Id))
            {
                return true;
            }
            ids.Add(_Users[lc].Id);
        }
        return false;
    }
    }
}
