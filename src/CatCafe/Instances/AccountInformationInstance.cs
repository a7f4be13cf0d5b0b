/*
 * Holds one account's stored identity: a user ID set to a new GUID string whenever an instance is
 * constructed, plus the account ID, game user data, access token, and an account type that
 * defaults to guest.
 */
using CatCafe.Data;
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace CatCafe.Instances
{
    [Serializable]
	public class AccountInformationInstance 
	{
        public string UserID = Guid.NewGuid().ToString();
        public string AccountID;
        public UserGame<CatCafePublicData> GameUserData;
        public Constants.AccountTypes AccountType = Constants.AccountTypes.GUEST;
        public string AccessToken;
    }
}
