/*
 * Animates the star reward onto a row of division stars. A flying star travels from star_image to
 * the next empty slot. On landing that slot lights up, and the slot's callback starts the next
 * flight, until the stars handed over by SeasonRewardCtrl run out. When a row is full and stars
 * remain, the display steps to division - 1 and the row restarts at slot 0. At the end, the final
 * division and slot index go back through padre.SetDiv, and the finish message and button are
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpReward : MonoBehaviour {

    public SeasonRewardCtrl padre;

    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;

    public Animator star_image;


    public GameObject estrellaMovil;
    public List<LevelUpRewardStart> estrellas;
    public Text cantidad_de_estrellas_restantes;

    public GameObject mensajeFinal;
    public GameObject botonFinal;


    private int cantidad_de_estrellas;
    /// <summary>
    /// Starts at the top value and drops by one each time a row overflows.
    /// </summary>
    private int division = Player.MAX_DIVISION;
    private int num_de_estrellas_maximas_en_la_division;
    /// <summary>
    /// Index of the next slot to fill. It equals the number of lit slots in the current row, and
    /// setStar resets it to 0.
    /// </summary>
    private int estrella_en_la_que_estoy;


    private bool estrellaMovOn;
    private float _star_velocity = 10f;
    /// <summary>
    /// Time at which the current flight began. At speed 10, a flight reaches its slot after 0.1 s.
    /// </summary>
    private float timeRes = 0f;

    private bool finalOn;

    // Use this for initialization
    void Start () {
        changeDivision(division);
        cantidad_de_estrellas = padre.cantidadEstrellas;
        EstrellaMovilOnEnable();
        StartCoroutine(MoveStars());
    }
	

    IEnumerator MoveStars() {
        // With zero stars this loop is skipped, so the finish starts after a single frame.
        // Otherwise the counter text and the flight update once per frame.
        while (cantidad_de_estrellas > 0) {
            yield return new WaitForEndOfFrame();
            cantidad_de_estrellas_restantes.text = cantidad_de_estrellas.ToString();
            CtrlMovimientoEstrella();
        }
        yield return new WaitForEndOfFrame();
        ActivarFinal();
    }

    public void Sumar_estrella()
    {
        // Example with 3 slots and 5 stars: slots 0–2 light, the division drops by one, slots 0–1
        // light, and the stars run out.
        if (estrella_en_la_que_estoy >= num_de_estrellas_maximas_en_la_division)
        {
            changeDivision(division - 1);
        }
        if (cantidad_de_estrellas > 0) {
            estrellas[estrella_en_la_que_estoy].TurnOn();
            cantidad_de_estrellas--;
            estrella_en_la_que_estoy++;
        }
    }

    public void comprovarSiSeCambiaDeDivision() {
        // The rollover is skipped once no stars remain, so the last full row stays on screen and
        // SetDiv receives an index equal to the row size.
        if (cantidad_de_estrellas > 0 && estrella_en_la_que_estoy >= num_de_estrellas_maximas_en_la_division)
        {
            changeDivision(division - 1);
        }
    }

    public void ActivarFinal() {
        botonFinal.SetActive(true);
        mensajeFinal.SetActive(true);

        padre.SetDiv(division, estrella_en_la_que_estoy);
        star_image.Play("LevelUpRewardStarFinal");
    }

    public void HideStarsAndStartFinishSection() {
        ActivarFinal();
        star_image.gameObject.SetActive(false);
    }

    private void changeDivision(int new_division) {
        DivisionManager divisionManager = DivisionManager.instance;
        if (divisionManager.IsMaxDivision(new_division))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            Color divisionColor = divisionManager.GetColor(new_division);
            normalDivisionImage.color = divisionColor;
            divisionText.text = new_division.ToString();
            divisionText.color = Color.white;
        }

        // setStar runs before the new division is stored. Both callers pass division - 1.
        setStar(new_division);
        division = new_division;
    }

    private void setStar(int div)
    {
        num_de_estrellas_maximas_en_la_division = DivisionData.GetNumStarsInLeague(div);

        int i = 0;
        foreach (LevelUpRewardStart star in estrellas) {
            if (i < num_de_estrellas_maximas_en_la_division)
            {
                // Turned off and then on so the visible slots are re-enabled for the new row.
                // Slots beyond the row size stay hidden.
                star.gameObject.SetActive(false);
                star.gameObject.SetActive(true);
            }
            else {
                star.gameObject.SetActive(false);
            }
            i++;
        }

        estrella_en_la_que_estoy = 0;
    }

    public void EstrellaMovilOnEnable() {
        // With zero stars no flight starts, and estrellaMovOn stays false.
        if (cantidad_de_estrellas > 0)
        {
            estrellaMovil.SetActive(true);
            estrellaMovOn = true;
            timeRes = Time.time;
        }
    }

    void EstrellaMovilOnDisable() {
        estrellaMovil.SetActive(false);
        estrellaMovOn = false;
        // Landing lights the slot. The next flight waits until that slot calls
        // finalizada_animacion.
        Sumar_estrella();
    }

    void CtrlMovimientoEstrella() {
        if (estrellaMovOn)
        {
            estrellaMovil.transform.position = LerpEstrella(estrellas[estrella_en_la_que_estoy].transform.position, timeRes);
            // Vector3.Lerp clamps t to 1, so the distance falls below 0.01 once the flight time is
            // over, and the star lands on the slot.
            float Distancia = Vector3.Distance(estrellas[estrella_en_la_que_estoy].transform.position, LerpEstrella(estrellas[estrella_en_la_que_estoy].transform.position, timeRes));
            if (Distancia < 0.01f)
            {
                EstrellaMovilOnDisable();
            }
        }
    }

    Vector3 LerpEstrella(Vector3 posicion_final, float timeInicial) {
        // Restarts each frame from star_image's current position, with t = elapsed seconds × 10.
        // For example, 0.05 s into a flight puts the star halfway.
        return Vector3.Lerp(star_image.transform.position, posicion_final, (Time.time - timeInicial) * _star_velocity);
    }
}
