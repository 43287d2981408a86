using System.Collections;
using UnityEngine;

/* Script que contendrá métodos para la animación del cofre en el mercado */
public class CofreAS : MonoBehaviour
{
    public GameObject particleObj;                  // Partículas del cofre

    public Animator cofreAn;                        // Animación de los cofres
    public Animator padre;                          // Componente de animación del padre
    public GameObject estadioBVB;

    SoundManager soundManager;                     // Sound manager del prefab
    private bool animCaidaOnEnabled;               // Hacemos que no juegue la animación de caída al acceder a la oferta

    void Awake()
    {
        soundManager = SoundManager.instance;
    }

    private void Start()
    {
        // The key is 0 until the first drop animation runs, so the drop plays only on the first
        // visit to the market.
        if (PlayerPrefs.GetInt("initiateAnimCofre") == 0)
        {
            // With the Borussia stadium present, the stadium replaces the chest, and the chest's
            // timed animations are skipped.
            if (Services.instance.currentFranchise == Franchises.Borussia && this.estadioBVB != null)
            {
                estadioBVB.SetActive(true);
                cofreAn.gameObject.SetActive(false);
            }
            else
            {
                animCaidaOnEnabled = true;
                cofreAn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.estadioBVB != null)
            {
                estadioBVB.SetActive(false);
                cofreAn.GetComponent<CofreAS>().gameObject.SetActive(true);
            }
            animCaidaOnEnabled = false;
        }
        // This runs after the branch above, because it reads the animCaidaOnEnabled flag that the
        // branch sets.
        RealizarInitialAnim();
        StartCoroutine("AnimationOvertime");
    }

    public void ActivateParticles() // Método para activar las partículas
    {
        soundManager.PlayFx("Sounds/Offer/glitter_chest");  // Play sonido partícula

        // Activamos la partícula
        particleObj.SetActive(true);
    }

    public void DesactivateParticles() // Método para desactivar las partículas
    {
        // Desactivamos la partícula 
        particleObj.SetActive(false);
    }

    public void AnimacionAbrirCofre()    // Método para abrir el cofre mediante la animación.
    {
        cofreAn.Play("Abrir Cofre");        // Play animación

        soundManager.PlayFx("Sounds/Offer/open_chest"); // Play sonido cofre
    }

    public void AnimacionCerrarCofre()   // Método para cerrar el cofre mediante la animación.
    {
        soundManager.PlayFx("Sounds/Offer/open_chest"); // Play sonido cofre

        cofreAn.Play("Cerrar cofre");       // Play animación
    }

    public void AnimacionClic()          // Método para el efecto del click en el cofre.
    {
        soundManager.PlayFx("Sounds/Offer/tap_chest");     // Play sonido tap cofre
        cofreAn.Play("click ");
    }

    /// <summary>
    /// This only acts on the object named "Cofre prefab". Other instances of this script skip the
    /// initial animation.
    /// </summary>
    private void RealizarInitialAnim()  // Método que comprueba si se ha de ejecutar la animación de caída(entrada) la primera vez que se accede al mercado y ejecuta las diferentes animaciones.
    {
        if (this.gameObject.name == "Cofre prefab")
        {
            if (animCaidaOnEnabled) // Si la animación de caída(entrada) está activada
            {
                if (Services.instance.currentFranchise == Franchises.Borussia && estadioBVB != null)
                {
                    estadioBVB.SetActive(true);
                } else
                {
                    padre.Play("Cofre caida");       // Play animación caída/entrada
                }
                // The key is saved here, so any later Start takes the branch without the drop
                // animation.
                PlayerPrefs.SetInt("initiateAnimCofre", 1);

            }
            else        // Si no, directamente hacemos que se ejecute la animación abrir cofre
            {
                if (Services.instance.currentFranchise != Franchises.Borussia || this.estadioBVB == null)
                {
                    AnimacionAbrirCofre();
                }
            }
        }
    }

    /// <summary>
    /// Every 20 seconds the chest closes, and it reopens 2 seconds later, so one cycle is 22
    /// seconds. The coroutine restarts itself instead of looping, and it stops only when the object
    /// is disabled or destroyed.
    /// </summary>
    IEnumerator AnimationOvertime() // Método que realiza el cerrar y abrir cofre cada periodo de tiempo
    {
        if (Services.instance.currentFranchise != Franchises.Borussia || this.estadioBVB == null)
        {
            yield return new WaitForSeconds(20); // Espera de 20 segundos

            AnimacionCerrarCofre(); // Cierra cofre

            yield return new WaitForSeconds(2); // Espera de 2

            AnimacionAbrirCofre(); // Abre cofre

            StartCoroutine("AnimationOvertime");
        }
    }

    /// <summary>
    /// This expects padre to sit on the same object as OfferManager. If OfferManager is absent,
    /// nothing is shown.
    /// </summary>
    public void TellParentChestHasOpen()
    {
        OfferManager offerManager = padre.GetComponent<OfferManager>();
        if (offerManager)
        {
            offerManager.ShowItems();
        }
    }
}
