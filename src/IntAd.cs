using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows one interstitial the first time an object named ScreenFade appears in the scene, and loads
/// a new ad after each one closes.
/// </summary>
public class IntAd : MonoBehaviour
{
    private InterstitialAd reklamObjesi;
    private bool adShowed;

    // Start is called before the first frame update
    void Start()
    {
        adShowed = false;
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        YeniReklamAl(null, null);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("ScreenFade") != null)
        {
            if (adShowed == false)
            {
                StartCoroutine(ReklamiGoster());
                // Set at once so the coroutine starts only once per instance, even though
                // ScreenFade stays found on later frames.
                adShowed = true;
            }
        }
    }

    IEnumerator ReklamiGoster()
    {
        // Waits in real time, so a timeScale of 0 does not hold it up. After that it polls each
        // frame until the ad has loaded.
        yield return new WaitForSecondsRealtime(1f);
        while (!reklamObjesi.IsLoaded())
            yield return null; //Reklam yüklenmesini bekle
        reklamObjesi.Show(); //Tamamen yüklendiğinde göster demek
    }

    public void YeniReklamAl(object sender, System.EventArgs args)
    {
        if (reklamObjesi != null)
            reklamObjesi.Destroy(); //Eğer zaten bir reklam varsa onu temizle
        reklamObjesi = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID"); //reklama yükle
        // Takes the sender and args parameters so it matches the closed-event signature and can be
        // its own handler.
        reklamObjesi.OnAdClosed += this.YeniReklamAl; //Kapanan reklam + recursive işlem = sürekli reklam yayını
        AdRequest yeniTalep = new AdRequest.Builder().Build();
        reklamObjesi.LoadAd(yeniTalep);
    }

    void OnDestroy()
    {
        // Releases the ad and its handler when the scene unloads, so they do not pile up per load.
        if (reklamObjesi != null)
        {
            reklamObjesi.OnAdClosed -= this.YeniReklamAl;
            reklamObjesi.Destroy();
        }
    }
}
