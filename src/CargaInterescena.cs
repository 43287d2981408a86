/*
 * Loads scenes asynchronously through an intermediate scene named Carga, with this object kept
 * alive across loads by DontDestroyOnLoad. escenaCarga starts loading Carga with activation held
 * back. cargaEscena releases that activation and starts CargaEscenas, which waits until Carga is
 * the active scene. CargaEscenas then loads the requested scene, holds it until progress reaches
 * 0.9 and activates it. LanzaCorutina starts a fresh Carga load so the next cargaEscena call has
 * one to release.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class CargaInterescena : MonoBehaviour {

    public static CargaInterescena instance;

    /// <summary>
    /// async holds the load of the destination scene; carga holds the load of the Carga scene.
    /// </summary>
    AsyncOperation async = null;
    AsyncOperation carga = null;
    
    // Use this for initialization
    void Start () {

        instance = this;
        DontDestroyOnLoad(this);
        StartCoroutine(escenaCarga());
    }

    public void cargaEscena(string escena)
    {
        // Needs escenaCarga to have run first, since that is where carga is set; Start and
        // LanzaCorutina both run it.
        carga.allowSceneActivation = true;
        StartCoroutine(CargaEscenas(escena));

    }
    public void LanzaCorutina()
    {
        StartCoroutine(escenaCarga());
    }


    /// <summary>
    /// Maps each accepted scene name to a case in CargaEscenas; any name outside this table loads
    /// Home.
    /// </summary>
    private static readonly Dictionary<string, int> sceneIndex = new Dictionary<string, int>(11){
        {"Loading", 0},
        {"Home", 1},
        {"Register", 2},
        {"Game", 3},
        {"Selection", 4},
        {"Packs", 5},
        {"Tutorial", 6},
        {"Collection", 7},
        {"Friends", 8},
        {"Torneo", 9},
        {"Offer", 10}
    };

    IEnumerator CargaEscenas(string escenaAsincrona)
    {
        // Polls every 0.2 seconds, so the destination load starts only once the Carga scene is
        // showing.
        while (!(SceneManager.GetActiveScene().name.Equals("Carga")))
        {
            yield return new WaitForSeconds(0.2f);
        }
        if (escenaAsincrona != null)
        {
            int c;
            if (sceneIndex.TryGetValue(escenaAsincrona, out c))
            {
                switch (c)
                {
                    case 0:
                        async = SceneManager.LoadSceneAsync("Loading");
                        break;
                    case 1:
                        async = SceneManager.LoadSceneAsync("Home");
                        break;
                    case 2:
                        async = SceneManager.LoadSceneAsync("Register");
                        break;
                    case 3:
                        async = SceneManager.LoadSceneAsync("Game");
                        break;
                    case 4:
                        async = SceneManager.LoadSceneAsync("Selection");
                        break;
                    case 5:
                        async = SceneManager.LoadSceneAsync("Packs");
                        break;
                    case 6:
                        async = SceneManager.LoadSceneAsync("Tutorial");
                        break;
                    case 7:
                        async = SceneManager.LoadSceneAsync("Collection");
                        break;
                    case 8:
                        async = SceneManager.LoadSceneAsync("Friends");
                        break;
                    case 9:
                        async = SceneManager.LoadSceneAsync("Torneo");
                        break;
                    case 10:
                        async = SceneManager.LoadSceneAsync("Offer");
                        break;
                }
            }
            else
            {
                async = SceneManager.LoadSceneAsync("Home");
            }
        }
        else
        {
            // A null scene name also falls back to Home.
            async = SceneManager.LoadSceneAsync("Home");
        }
        
        async.allowSceneActivation = false;
        
        // Unity stops async progress at 0.9 while activation is disallowed, so this loop waits for
        // the load to finish before activating.
        while (async.progress < 0.9f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        async.allowSceneActivation = true;
        
        yield return async;
    }

    public IEnumerator escenaCarga()
    {
        carga = SceneManager.LoadSceneAsync("Carga");
        carga.allowSceneActivation = false;
        yield return async;
    }

}
