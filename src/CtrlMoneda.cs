/*
 * Drives the coin-toss model that decides who starts. It builds a logo entry for each franchise
 * and paints the ring and badge materials for the two teams. It also offers small methods that
 * play the start sounds, set the spin speed and destroy the coin. Start and SetupMoneda both call
 * PonerEquipos first, because SetupMoneda looks up each team's logo in the list that method
 * rebuilds. The Animator's IsLila integer is set from valor.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CtrlMoneda : MonoBehaviour
{
    public GameObject rend;
    public int valor;
    public AudioSource jugadorSound;
    public AudioSource rivalSound;
    public List<ConfirmacionLogoPositionMoneda> teamLogos;

    public GameObject anillo;
    public GameObject chapaEscudos;
    /// <summary>
    /// Offset and size copied from the first teamLogos entry each time PonerEquipos runs.
    /// </summary>
    private float offsetX;
    private float offsetY;
    private float size;

    public TextMesh youBegin;
    public TextMesh rivalBegin;


    // Use this for initialization
    void Start()
    {
        PonerEquipos();
        GetComponent<Animator>().SetInteger("IsLila", valor);

        // For VelvaZa both start captions are replaced with fixed Spanish text.
        if (Services.instance.currentFranchise == Franchises.VelvaZa)
        {
            youBegin.text = "Empiezas\nTú";
            rivalBegin.text = "Empieza\nEl Rival";
        }
    }

    public void Set_rotation(float n)
    {
        // Renderer.materials gives this renderer its own material copies, so only this coin's
        // first two materials change speed.
        rend.GetComponent<Renderer>().materials[0].SetFloat("_RotationSpeed", n);
        rend.GetComponent<Renderer>().materials[1].SetFloat("_RotationSpeed", n);
    }


    public void Eliminar_moneda()
    {
        Destroy(gameObject);
    }

    public void ActivarSonido()
    {
        GameManager gm = GameManager.instance;
        // Plays nothing when no GameManager instance exists.
        if(gm) gm.ActivarSonidoMoneda();
    }

    public void EmpiezaJugador()
    {

        if (SoundManager.IsEffectsActive()) jugadorSound.Play();

    }

    public void EmpiezaRival()
    {

        if (SoundManager.IsEffectsActive()) rivalSound.Play();

    }


    public void SetupMoneda(int teamHomeId, int teamAwayId)
    {

        PonerEquipos();

        // The outer ring gets the home team's main colour, and the inner ring gets a colour
        // derived from both teams.
        Color colorAnilloExt = FranchiseUtil.GetColorPrincipalTeam(teamHomeId, true);
        Color colorAnilloInt = FranchiseUtil.GetColorVisitanteEnfrentamiento(teamHomeId, teamAwayId);

        GetMaterialAnillo("InteriorGrandeB").color = colorAnilloExt;
        GetMaterialAnillo("InteriorGrandeA").color = colorAnilloInt;

        // If no entry matches a team id, the default struct stays, with no texture and zero
        // offsets and size; if several match, the last one wins.
        ConfirmacionLogoPositionMoneda home = new ConfirmacionLogoPositionMoneda();
        foreach(ConfirmacionLogoPositionMoneda logo in teamLogos)
        {
            if ((int)logo.franquicia == teamHomeId)
            {
                home = logo;
            }
        }

        ConfirmacionLogoPositionMoneda away = new ConfirmacionLogoPositionMoneda();
        foreach (ConfirmacionLogoPositionMoneda logo in teamLogos)
        {
            if ((int)logo.franquicia == teamAwayId)
            {
                away = logo;
            }
        }

        Material logoHome = GetMaterialChapa("LogoB");
        Material logoAway = GetMaterialChapa("LogoA");
        Material colorhome = GetMaterialChapa("InteriorChicoA");
        Material colorAway = GetMaterialChapa("InteriorChicoB");


        logoHome.mainTexture = home.sourceImage;
        logoHome.mainTextureOffset = new Vector2(home.offsetX, home.offsetY);
        logoHome.mainTextureScale = new Vector2(home.size, home.size);
        // The home entry's background colour goes to InteriorChicoB and the away entry's to
        // InteriorChicoA.
        colorAway.color = home.colorFondo;
        

        logoAway.mainTexture = away.sourceImage;
        logoAway.mainTextureOffset = new Vector2(away.offsetX, away.offsetY);
        logoAway.mainTextureScale = new Vector2(away.size, away.size);
        colorhome.color = away.colorFondo;
    }

    private Material GetMaterialAnillo(string nameMaterial)
    {
        return GetMaterial(anillo.GetComponent<Renderer>(), nameMaterial);

    }

    private Material GetMaterialChapa(string nameMaterial)
    {
        return GetMaterial(chapaEscudos.GetComponent<Renderer>(), nameMaterial);

    }

    /// <summary>
    /// Returns the first shared material whose name contains nameMaterial, or null. Because these
    /// are sharedMaterials, colour and texture changes reach every renderer using the same material
    /// asset.
    /// </summary>
    private Material GetMaterial(Renderer objeto, string nameMaterial)
    {
        foreach(Material mat in objeto.sharedMaterials)
        {
            if (mat.name.Contains(nameMaterial))
            {
                return mat;
            }
        }

        return null;
    }


    /// <summary>
    /// Rebuilds teamLogos with one entry per franchise. Every entry copies the offset and size of
    /// the first inspector entry except Belnotix, which has its own layout and texture path.
    /// colorFondo is left at its default.
    /// </summary>
    private void PonerEquipos()
    {
        // Entry 0 is read before the list is cleared, so it must hold at least one entry; on later
        // calls entry 0 is the rebuilt entry for the first Franchises value.
        offsetX = teamLogos[0].offsetX;
        offsetY = teamLogos[0].offsetY;
        size = teamLogos[0].size;

        teamLogos.Clear();

        foreach (Franchises item in Enum.GetValues(typeof(Franchises)))
        {
            ConfirmacionLogoPositionMoneda c = new ConfirmacionLogoPositionMoneda();
            c.franquicia = item;
            
            if(item == Franchises.Belnotix)
            {
                c.offsetX = 0.26f;
                c.offsetY = 0.27f;
                c.size = 0.5f;
            }
            else
            {
                c.offsetX = offsetX;
                c.offsetY = offsetY;
                c.size = size;
            }

            string siglas;
            if (item == Franchises.Belnotix)
            {
                siglas = "LogoFlip/logo_OBDANOR";
            }
            else
            {
                siglas = "Escudos/Escudo_" + Services.instance.GetSiglasFranquicia(item);
            }
            // Resources.Load yields null when nothing exists at the path, leaving the entry
            // without a texture.
            c.sourceImage = (Texture2D)Resources.Load(siglas, typeof(Texture2D));

            teamLogos.Add(c);
           
        }
    }

    /// <summary>
    /// Serializable so the entries can be edited in the inspector; offsetX, offsetY and size feed
    /// mainTextureOffset and mainTextureScale in SetupMoneda.
    /// </summary>
    [Serializable]
    public struct ConfirmacionLogoPositionMoneda
    {
        public Franchises franquicia;
        public float offsetX;
        public float offsetY;
        public float size;
        public Texture2D sourceImage;
        public Color colorFondo;
    }

}
