/*
 * A single-instance loading spinner. Each new spinner destroys the previous one in Awake and
 * registers itself in the static instance. A spinner given a positive time to live destroys itself
 * after that many seconds, and any other spinner stays until DestroySpinner removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIOverlaySpinner : MonoBehaviour {
    public static UIOverlaySpinner instance;
    private bool temporal;

    private void Awake()
    {
        DestroyOldInstance();
        instance = this;
    }

    /// <summary>
    /// For example, Init(2f) marks the spinner as temporal and destroys it about 2 seconds later.
    /// Init(0) leaves it permanent.
    /// </summary>
    public void Init( float timeToLive = 0 )
    {
        if( timeToLive > 0 ){
            temporal = true;
            StartCoroutine( DieCorrutine( timeToLive ) );
        }
    }

    public bool IsTemporal()
    {
        return temporal;
    }

    IEnumerator DieCorrutine( float timeToLive )
    {
        yield return new WaitForSeconds( timeToLive );
        GameObject.Destroy(this.gameObject);
    }

    private void DestroyOldInstance()
    {
        // Unity's == null is also true for a spinner that already destroyed itself, so no second
        // Destroy is issued for it.
        if( instance == null ){
            return;
        }

        GameObject.Destroy( instance.gameObject );
    }
}
