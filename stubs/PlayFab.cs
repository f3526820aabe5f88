// Stand-in for the PlayFab game server and its client, which can't be had here: one player's virtual
// currencies, kept in memory from the title's initial deposits. Each call answers through its
// callbacks at once.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string Error;
    }

    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    /// <summary>
    /// Unlike the real client, whose calls other than login fail until a player has logged in,
    /// these calls need no login.
    /// </summary>
    public static class PlayFabClientAPI
    {
        // The player's balances, open to the host and tests
        public static Dictionary<string, int> VirtualCurrency = InitialDeposits();

        public static Dictionary<string, int> InitialDeposits()
        {
            return new Dictionary<string, int> { { "CO", 0 }, { "ST", 5 }, { "CP", 0 }, { "RP", 0 }, { "SO", 0 }, { "AO", 0 }, { "NU", 1 } };
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Modify(request.VirtualCurrency, request.Amount, 1, resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Modify(request.VirtualCurrency, request.Amount, -1, resultCallback, errorCallback);
        }

        static void Modify(string currency, int amount, int sign, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (currency == null || !VirtualCurrency.ContainsKey(currency))
            {
                errorCallback(new PlayFabError { Error = "Unknown virtual currency: " + currency });
                return;
            }
            if (amount < 0)
            {
                errorCallback(new PlayFabError { Error = "Negative amount: " + amount });
                return;
            }
            VirtualCurrency[currency] += sign * amount;
            resultCallback(new ModifyUserVirtualCurrencyResult { Balance = VirtualCurrency[currency] });
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            resultCallback(new GetUserInventoryResult { VirtualCurrency = new Dictionary<string, int>(VirtualCurrency) });
        }

        /// <summary>
        /// The real call returns only the parts asked for in InfoRequestParameters; this one
        /// ignores them and always returns the profile and currencies.
        /// </summary>
        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            resultCallback(new GetPlayerCombinedInfoResult
            {
                InfoResultPayload = new InfoResultPayload
                {
                    PlayerProfile = new PlayerProfile { PlayerId = request.PlayFabId },
                    UserVirtualCurrency = new Dictionary<string, int>(VirtualCurrency)
                }
            });
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Reads the local clock, where the real call gives the server's time.
            resultCallback(new GetTimeResult { Time = DateTime.UtcNow });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public int Balance;
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public Dictionary<string, int> VirtualCurrency;
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetCharacterInventories;
        public bool GetCharacterList;
        public bool GetPlayerProfile;
        public bool GetPlayerStatistics;
        public bool GetTitleData;
        public bool GetUserAccountInfo;
        public bool GetUserData;
        public bool GetUserInventory;
        public bool GetUserReadOnlyData;
        public bool GetUserVirtualCurrency;
    }

    public class GetPlayerCombinedInfoRequest
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoResult
    {
        public InfoResultPayload InfoResultPayload;
    }

    public class InfoResultPayload
    {
        public PlayerProfile PlayerProfile;
        public Dictionary<string, int> UserVirtualCurrency;
    }

    public class PlayerProfile
    {
        public string PlayerId;
    }

    public class GetTimeRequest
    {
    }

    public class GetTimeResult
    {
        public DateTime Time;
    }
}
