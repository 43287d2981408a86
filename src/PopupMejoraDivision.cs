/*
 * Popup for a division change. It shows a legend layout for the top division and a normal layout
 * otherwise, and fills its texts with the days left in the season. It then either shows the
 * franchise crest or tints the normal badge, its particles and its number. Everything runs once
 * from Start, and GoHome closes the popup by destroying its object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopupMejoraDivision : MonoBehaviour {
    public GameObject elementosLeyenda,elementosNormal;
    
    public Text txDescripcion, txPie;
    public Image normalDivisionImage;
    public TeamLogoAdapter teamLogoLegend;
    public Text divisionText;
    public ParticleSystem particulasNormal;

    void Start () {
        bool isMaxDivision = DivisionManager.instance.IsMaxDivision(User.league); 
        
        elementosLeyenda.SetActive(isMaxDivision);
        elementosNormal.SetActive(!isMaxDivision);

        SetTexts();
        ColocarLogoDivision();
    }

    private void SetTexts()
    {
        // season_end is read as Unix seconds in local time, and the days left are rounded up: 1.2
        // days shows 2, and any time already past shows 0.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dt = dt.AddSeconds(User.season_end).ToLocalTime();
        TimeSpan diferencia = dt - DateTime.Now;
        Int32 dias = (Int32)Math.Ceiling(diferencia.TotalDays);

        string texto = I18NDictionary.Get("popup_mejor_division_pie_normal");
        if(texto.Contains("$$$"))
        {
            txPie.text = texto.Replace("$$$", dias > 0 ? dias.ToString() : "0");
        } else
        {
            txPie.text = texto;
        }


        // The description depends on IsMaxRange, a separate check from the IsMaxDivision that
        // picks the layout.
        if (DivisionManager.instance.IsMaxRange(User.league))
        {
            txDescripcion.text = I18NDictionary.Get("popup_mejor_division_descripcion_normal"); 
        } else
        {
            txDescripcion.text = I18NDictionary.Get("popup_mejor_division_descripcion_normal2");
        }
     
    }

    private void ColocarLogoDivision()
    {
        if (DivisionManager.instance.IsMaxDivision(User.league))
        {
            teamLogoLegend.Setup(User.GetFranchiseID());
        } else
        {
            Color newColor = DivisionManager.instance.GetColor(User.league);

            normalDivisionImage.color = newColor;

            ParticleSystem.ColorOverLifetimeModule colorOverLifetime = particulasNormal.colorOverLifetime;
            colorOverLifetime.enabled = true;
            // The particles keep the division color all their life and fade from opaque to fully
            // transparent.
            Gradient gradient = new Gradient();
            gradient.SetKeys(new GradientColorKey[] { new GradientColorKey(newColor, 0.0f), new GradientColorKey(newColor, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) });
            colorOverLifetime.color = gradient;

            divisionText.text = User.league.ToString();
            divisionText.color = Color.white;
        }
        
    }

    public void GoHome()
    {
        Destroy(gameObject);
    }
}
