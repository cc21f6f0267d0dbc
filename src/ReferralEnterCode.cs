/*
 * Submits a referral code to the game server and reports the outcome. SendCode starts a coroutine
 * that posts the player ID, the code and the device ID, then waits for the reply. The JSON "check"
 * field in that reply selects a message panel, a LoadGame.ReturnCode argument and an analytics
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ReferralEnterCode : MonoBehaviour {
    public void SendCode(string code) {
        StartCoroutine(_Send(code));
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MainMenu:Referral:SendCode");
    }
    IEnumerator _Send(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", PlayerSave.GetString("PlayerID", false));
        form.AddField("referralCode", code);
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        WWW data = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/ProfilePlayer/RequestCode/addReferral.php?", form);

        yield return data;

        // On a network error only a generic message appears, and ReturnCode is not called.
        if (data.error != null)
        {
            PanelOk.Open(LocalizationManager.GetWord("ErrorPurchase"));
        }
        else
        {
            Debug.Log("Referral: " + data.text);

            JsonData jsonData = JsonMapper.ToObject(data.text); //create JsonData object from your string

            // Each known "check" value is tested separately, so any other value shows nothing. A
            // rejected code passes 20 to ReturnCode, while "added" and "true" pass -1.
            if (jsonData["check"].ToString() == "false")
            {
                PanelOk.Open(LocalizationManager.GetWord("PromoFalse"));
                LoadGame.instance.ReturnCode(20f);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MainMenu:Referral:PromoFalse");
            }
            if (jsonData["check"].ToString() == "added")
            {
                PanelOk.Open(LocalizationManager.GetWord("PromoAdded"));
                LoadGame.instance.ReturnCode(-1f);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MainMenu:Referral:PromoAdded");
            }
            if (jsonData["check"].ToString() == "true")
            {
                // The reply's award value is appended after the localized text.
                PanelOk.Open(LocalizationManager.GetWord("PromoTrue") + "  *z*  " + jsonData["award"].ToString());
                LoadGame.instance.ReturnCode(-1f);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MainMenu:Referral:PromoTrue");
            }
        }

    } 
}
