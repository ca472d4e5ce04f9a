/*
 * The persistent host of the outside services: the ads (AdController on the same object) and the
 * analytics, which Init sets up once. The first instance lives on through every scene; a copy that
 * comes with a later garage load takes the live AdController and removes itself.
 */
using UnityEngine;
using System;
using System.Collections;

public class ExternalController : MonoBehaviour
{
    public static ExternalController Instance;
    //answer of the internet check (there is no network here)
    public static bool InternetAvailable = true;

    public bool Initialized;
    public AdController AdControl;

    void Awake()
    {
        if (Instance != null)
        {
            AdControl = Instance.AdControl;
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        AnalyticsController _analytics = gameObject.AddComponent<AnalyticsController>();
        _analytics._setInstance();
        _analytics.Init();

        Initialized = true;
    }

    public IEnumerator checkInternetConnection(Action<bool> _handler)
    {
        _handler(InternetAvailable);
        yield break;
    }
}
