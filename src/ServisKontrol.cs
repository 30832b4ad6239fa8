using Facebook.Unity;
using GooglePlayGames;
using Objects;
using Ralleria.Managers;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Google Play girişi. Signs in at start; the profile load, the daily reward and the saves wait for
/// the SignIn event raised here.
/// </summary>
public class ServisKontrol : SingletonBehaviour<ServisKontrol>
{
    public UnityEvent SignIn;
    public UnityEvent SignOut;

    /// <summary>
    /// Google Play ile giriş yapıldı mı
    /// </summary>
    public static bool IsAuthenticated
    {
        get { return PlayGamesPlatform.Instance.localUser.authenticated; }
    }

    /// <summary>
    /// Google Play ya da Facebook ile giriş yapıldı mı
    /// </summary>
    public static bool SignedInAnyNetwork
    {
        get { return IsAuthenticated || FB.IsLoggedIn; }
    }

    void Start()
    {
        PlayGamesPlatform.Activate();
        GirisYap();
    }

    /// <summary>
    /// Google Play ile giriş yap; başarılıysa kullanıcıyı oluştur ve SignIn'i çağır
    /// </summary>
    public void GirisYap()
    {
        PlayGamesPlatform.Instance.localUser.Authenticate(success =>
        {
            if (!success)
            {
                Debug.LogWarning("Google Play girisi yapilamadi");
                return;
            }
            PlayerManager.Instance.CurrentUser = new UserData(PlayGamesPlatform.Instance);
            SignIn.Invoke();
        });
    }
}
