/*
 * Supplies the local player's id and name from PlayerPrefs. The id is cached in a static field
 * after the first read, and it is generated and stored when the stored value parses to zero.
 */
using Rock;
using UnityEngine;

public static class PlayerId
{
    const string PlayerIdKey = "PlayerId";
    const string PlayerNameKey = "PlayerName";

    static GUID m_localId;

    public static GUID Local
    {
        get
        {
            if (m_localId.IsZero)
            {
                m_localId = GUID.Parse(PlayerPrefs.GetString(PlayerIdKey, null));
                if (m_localId.IsZero)
                {
                    m_localId = GUID.Create();
                    PlayerPrefs.SetString(PlayerIdKey, m_localId.ToString());
                }
            }
            return m_localId;
        }
    }

    public static string LocalName
    {
        get => PlayerPrefs.GetString(PlayerNameKey, GetDefaultName());
        set => PlayerPrefs.SetString(PlayerNameKey, value);
    }

    public static string GetDefaultName()
    {
        // Seeds from the user name and draws 1000 to 9999, then restores Random.state so other
        // random sequences are unaffected.
        var rngState = Random.state;
        Random.InitState(System.Environment.UserName.GetHashCode());
        var num = Random.Range(1000, 10000);
        Random.state = rngState;
        return "Player" + num;
    }
}
