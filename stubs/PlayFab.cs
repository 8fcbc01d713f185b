// Stand-in for PlayFab, the game's server for accounts and title data: LoginWithCustomID makes an
// account for an id that it has not seen and finds it on a later login (its accounts are kept in a
// file under Application.persistentDataPath); GetTitleData answers the title data that the run
// was given. An exception in a callback is logged and ends that callback, as the SDK's are.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        // The title data that the run was given.
        public static readonly Dictionary<string, string> titleData = new Dictionary<string, string>();

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            bool known = SaveFile.Get("playfab-accounts.json", request.CustomId) != null;
            if (!known && request.CreateAccount != true)
            {
                Answer(errorCallback, new PlayFabError { ErrorMessage = "User not found" });
                return;
            }
            if (!known)
                SaveFile.Set("playfab-accounts.json", request.CustomId, request.TitleId);
            Answer(resultCallback, new LoginResult { NewlyCreated = !known });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, new GetTitleDataResult { Data = new Dictionary<string, string>(titleData) });
        }

        static void Answer<T>(Action<T> callback, T result)
        {
            try
            {
                callback(result);
            }
            catch (Exception e)
            {
                Debug.Log("PlayFab: the callback threw " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public bool? CreateAccount;
        public string TitleId;
        public string CustomId;
    }

    public class LoginResult
    {
        public bool NewlyCreated;
    }

    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }
}
