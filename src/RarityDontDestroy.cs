/*
 * Keeps, on an object carried across scene loads, the card and token color sets for each rarity
 * and a rarity-to-price table filled through SetPrice. Other scripts reach it through the static
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

//Este script es utilizado como puente entre las escenas
//para obtener los colores de las cartas o la lista
//de de precios generada por el RarityController
public class RarityDontDestroy : MonoBehaviour {

    [System.Serializable]
    public struct ColoresCartaRarezas
    {
        public Color fondo;
        public Color colorBase;
        public Color letra;
        public Color posicion;
        public Color escudo;
        public Color escudoShiny;
        public Color fondoCaraBloqueado;

        public Color fondoCabeceraShiny;
        public Color fondoShinyNorm;
        public Color fondoPosicionShiny;
        public Color textoPosicionShiny; 
        public Color textoNombreJugadorShiny;
        public Color colorPerlasShiny;

        public Material efectoShiny;
        public Material efectoShinyStats;
    }

    public enum Types
    {
        Pro = 1,
        Star,
        Superstar,
        Legend,
        Mitica,
        SuperMitica
    }

    //Singleton
    public static RarityDontDestroy instance;

    //Colores normales / shiny
    public ColoresCartaRarezas[] coloresRareza;
    public ColoresCartaRarezas coloresBloqueado;
    public Color[] coloresRarezaToken;
    public Color[] coloresRarezaTokenShiny;
    public Color[] coloresFondoRarezaToken;
    
    //Tabla de precios
    //El diccionario no se puede serializar en unity y no
    //se puede visualizar en el inspector.
    Dictionary<Types, int> priceList;

    void Awake () {
        // A second copy logs an error but still replaces instance, so the newest object is the one
        // used.
        if(instance != null) Debug.LogError("Ya había un RarityDontDestroy", this);
        instance = this;
        priceList = new Dictionary<Types, int>();

        DontDestroyOnLoad (gameObject);
	}
	
    //Nos devuelve los coloresCartaRarezas deseados
    public ColoresCartaRarezas GetColoresRareza (int rareza)
    {
        //Pasamos la rareza de el enum de la DB a el array
        int raritycoloresRareza = rareza - 1;

        // rareza counts from 1, so rarity 3 reads index 2. Values past the array end fall back to
        // the first set. For one franchise, rarity 5 reads index 5 instead of 4. A rareza of 0 or
        // less gives a negative index and throws.
        if(raritycoloresRareza >= coloresRareza.Length) {
            return coloresRareza[0];
        }

        if(Services.instance.currentFranchise == Franchises.Borussia && raritycoloresRareza == 4) {
            return coloresRareza[5];
        }

        return coloresRareza [raritycoloresRareza];
    }

    //Nos devuelve el colorCartaRarezas del bloqueado
    public ColoresCartaRarezas GetColoresBloqueado ()
    {
        return coloresBloqueado;
    }

    //Obtenemos el precio de una rareza
    public int GetPrice (Types rarity) {

        // A rarity with no price set costs 0.
        if (!priceList.ContainsKey (rarity)) {
            return 0;
        } else {
            return priceList [rarity];
        }
    }

    //Ponemos el precio a una rareza
    public void SetPrice (Types rarity, int quantity) {

        // Adds or overwrites, so the last price set for a rarity is the one kept.
        if (!priceList.ContainsKey (rarity)) {
            priceList.Add (rarity, quantity);
        } else {
            priceList [rarity] = quantity;
        }
    }

    /// <summary>
    /// Unlike GetColoresRareza, these token arrays are indexed by rareza directly, with no shift or
    /// range check.
    /// </summary>
    public Color getColorRarezaToken(int rareza, bool shiny)
    {
        if(shiny)
            return coloresRarezaTokenShiny[rareza];
        else
            return coloresRarezaToken[rareza];
    }

    public Color getColorFondoRarezaToken(int rareza)
    {
        return coloresFondoRarezaToken[rareza];
    }
}
