using UnityEngine;
using System;

public class RateMyApp : MonoBehaviour
{
    public string	msz_AppStoreAppID;
    public bool		mb_RateAfterNumberOfStarts	= true;
    public bool		mb_RateAfterNumberOfDays	= true;
    public int		ms_NumberOfStarts			= 5;
    public int		ms_NumberOfDays				= 7;
    
    string			msz_NumberOfStartsPrefName	= "RateMyApp_StartsCount";
    string			msz_LastPopupTimePrefName	= "RateMyApp_LastPopupTime";
    string			msz_HasAlreadyAnsweredPrefName = "RateMyApp_HasAlreadyAnswered";
    
	void Start ()
    {
        // Counts every Start of this component, persisted across launches; remind me later resets it.
        PlayerPrefs.SetInt( msz_NumberOfStartsPrefName, PlayerPrefs.GetInt( msz_NumberOfStartsPrefName, 0 ) + 1 );
        // The first Start stores the install time, so the days rule counts from it until a popup is shown.
        PlayerPrefs.SetString( msz_LastPopupTimePrefName, PlayerPrefs.GetString( msz_LastPopupTimePrefName, DateTime.Now.ToString() ) );
	}
	
	void Update () {
	    
	}

    public bool IsTimeToAskForRating()
    {
        // Once an answer stores 1, counts and days are ignored.
        if ( HasAlreadyAswered() )
            return false;

        return ( HasReachedNumberOfDays() || HasReachedNumberOfStarts() );
    }

    public bool HasAlreadyAswered()
    {
        return PlayerPrefs.GetInt( msz_HasAlreadyAnsweredPrefName, 0 ) == 1;
    }

    bool HasReachedNumberOfStarts()
    {
        if ( !mb_RateAfterNumberOfStarts )
            return false;

        return ( PlayerPrefs.GetInt( msz_NumberOfStartsPrefName ) >= ms_NumberOfStarts );
    }

    bool HasReachedNumberOfDays()
    {
        DateTime now = DateTime.Now;
        // ToString and Parse both follow the current culture.
        string szLastTime = PlayerPrefs.GetString( msz_LastPopupTimePrefName, now.ToString() );
        DateTime timeFromPrefs = DateTime.Parse( szLastTime );
        TimeSpan	timeSinceLastPopup = now.Subtract( timeFromPrefs );

        return mb_RateAfterNumberOfDays && timeSinceLastPopup.TotalDays >= ms_NumberOfDays;
    }

    public void ShowRatingPopup( string asz_Title, string asz_Message, string asz_YesString, string asz_NoString, string asz_RemindMeString )
    {
        PlayerPrefs.SetString( msz_LastPopupTimePrefName, DateTime.Now.ToString() );
        // The Android side answers with OnClick: "1" yes, "2" remind me later, "3" no.
        AndroidUtils.GetAndroidActivity().Call( "showRatingPopup", gameObject.name, asz_Title, asz_Message, asz_YesString, asz_NoString, asz_RemindMeString );
    }

    public void OnClick( string asz_ButtonPressed )
    {
        // A non-numeric string throws FormatException. Null converts to 0, which matches no case
        // and changes nothing.
        int i_ButtonPressed = Convert.ToInt32( asz_ButtonPressed );

        switch ( i_ButtonPressed )
        {
            case 1:
                // user wants to rate our app, show him the store page right away
                EtceteraAndroid.showWebView( "https://play.google.com/store/apps/details?id=com.example.game" );
                PlayerPrefs.SetInt( msz_HasAlreadyAnsweredPrefName, 1 );
                break;

            case 2:
                // Storing 0 keeps IsTimeToAskForRating able to return true later, once the starts count again.
                PlayerPrefs.SetInt( msz_HasAlreadyAnsweredPrefName, 0 );
                PlayerPrefs.SetInt( msz_NumberOfStartsPrefName, 0 );
                break;

            case 3:
                PlayerPrefs.SetInt( msz_HasAlreadyAnsweredPrefName, 1 );
                break;
        }
    }
}
