/*
 * Dresses a card token's mesh by finding materials on its Renderer by name and setting their
 * colours and textures. asignaTextura stores the rarity, tints the rarity material, sets the face
 * background, then loads a number texture for each of the four sides from Cards_Mini and the
 * player's face from FaceLoader. SetFondoCara swaps the background slot between a shiny material
 * and the original one it saves, so turning shiny off restores the first material. SetColorText
 * and SetColorBorder colour the side numbers and the "Lado Azul" border from franchise colours.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class TokenTextureController : MonoBehaviour
{
    /// <summary>
    /// Rarity from the last asignaTextura call, exposed read-only through Rareza.
    /// </summary>
    int rar;
    public int Rareza
    {
        get
        {
            return rar;
        }
    }
        
    /// <summary>
    /// Material chosen by the last MaterialReload call; every setter writes to it, so each write
    /// must follow the reload that targets its material.
    /// </summary>
    private Material CurrentMaterial;

    /// <summary>
    /// Renderer slot holding the face background, the one swapped for the shiny material.
    /// </summary>
    private const int CANAL_FONDO_CARA = 2;
    private int materialIndice;
    private Material materialFondoCara;
    private Material materialFondoCaraShiny;

    /// <summary>
    /// Se asignan las texturas de las caras
    /// </summary>
    /// <param name="id">Identificador del jugador</param>
    /// <param name="Top">Atributo de arriba</param>
    /// <param name="bottom">Atributo inferior</param>
    /// <param name="left">Atributo izquierdo</param>
    /// <param name="right">Atributo derecho</param>
    /// <param name="rareza">(Shiny y) Rareza del jugador</param>
    /// <param name="shiny">Si es shine o no (-> indica fondo y 'color' de la cara)</param>
    public void asignaTextura(int id, int Top, int bottom, int left, int right, int rareza, bool shiny)
    {
        rar = rareza;
        MaterialReload("Rareza");
        // Rarity is 1-based here: the token colour table is read at rareza - 1, so rarity 3 reads
        // entry 2.
        CurrentMaterial.color = RarityDontDestroy.instance.getColorRarezaToken(rareza - 1, shiny);

        SetFondoCara(shiny, rareza);

        MaterialReload("N_inferior");
        // Number textures are found by value, so a bottom attribute of 7 loads "Cards_Mini/n_7".
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + bottom));

        MaterialReload("N_Izquierda");
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + left));

        MaterialReload("N_Derecha");
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + right));

        MaterialReload("N_Superior");
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + Top));

        MaterialReload("Cara");

        CurrentMaterial.SetTexture("_MainTex", FaceLoader.instance.GetPlayerfaceTexture(id));


    }

    public void SetColorText(int teamID, bool isPrincipal = false)
    {
        MaterialReload("Lado Azul");

        // A black border material forces white numbers whatever the team.
        if (CurrentMaterial.color == Color.black)
            isPrincipal = true;

        if (!isPrincipal)
        {
            if (teamID == (int)Franchises.Oporto)
            {
                isPrincipal = true;
            }

            if (teamID == (int)Franchises.Schalke04)
            {
                isPrincipal = true;
            }
        }

        // For Barcelona, and for Oporto and Schalke04 when not principal, the numbers are always white.
        if(teamID == (int)Franchises.Barcelona)
        {
            isPrincipal = true;
        }




        // Non-principal teams colour all four numbers with the team's secondary colour; principal
        // ones get white on all four.
        if (!isPrincipal)
        {
            MaterialReload("N_inferior");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColorSecundarioTeam(teamID, true));

            MaterialReload("N_Izquierda");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColorSecundarioTeam(teamID, true));

            MaterialReload("N_Derecha");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColorSecundarioTeam(teamID, true));

            MaterialReload("N_Superior");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColorSecundarioTeam(teamID, true));
        }
        else
        {
            MaterialReload("N_inferior");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColor("#ffffff"));

            MaterialReload("N_Izquierda");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColor("#ffffff"));

            MaterialReload("N_Derecha");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColor("#ffffff"));

            MaterialReload("N_Superior");
            CurrentMaterial.SetColor("_Color", FranchiseUtil.GetColor("#ffffff"));
        }
    }

    public void SetColorBorder(int teamID)
    {
        MaterialReload("Lado Azul");
        CurrentMaterial.color = FranchiseUtil.GetColorPrincipalTeam(teamID, true);
    }

    /// <summary>
    /// Selects by slot index and returns the material, which lets SetFondoCara keep the original
    /// background.
    /// </summary>
    private Material MaterialReload(int IDMaterial)
    {
        // Renderer.materials hands back this renderer's own material instances, so edits stay off
        // the shared assets.
        CurrentMaterial = GetComponent<Renderer>().materials[IDMaterial];
        return CurrentMaterial;
        
    }

    /// <summary>
    /// When several material names contain the text the last match wins; with no match
    /// CurrentMaterial keeps its previous value and the next write lands there.
    /// </summary>
    private void MaterialReload(string nameMaterial)
    {
        foreach (Material m in GetComponent<Renderer>().materials)
        {
            if (m.name.Contains(nameMaterial))
            {
                CurrentMaterial = m;
            }
        }
    }

    /// <summary>
    /// The whole array has to be assigned back, because changing an element of the returned array
    /// alone does not change the renderer.
    /// </summary>
    private void SetMaterial(int idMaterial, Material newMaterial)
    {
        Material[] mtls = GetComponent<Renderer>().materials;
        mtls[idMaterial] = newMaterial;
        GetComponent<Renderer>().materials = mtls;
    }

    /// <summary>
    /// Returns the first slot whose name contains the text, or -1 when none does.
    /// </summary>
    private int GetMaterialIndex(string nameMaterial)
    {
        Material[] mtls = GetComponent<Renderer>().materials;
        for (int i=0; i < mtls.Length; i++)
        {
            if (mtls[i].name.Contains(nameMaterial))
            {
                return i;
            }
        }
        return -1;
    }

    private void SetFondoCara(bool shiny, int rar)
    {
        if (shiny)
        {
            OrbAnimator orb = GetComponent<OrbAnimator>();
            // Ponemos el material shiny
            materialFondoCaraShiny = new Material(RarityDontDestroy.instance.GetColoresRareza(rar).efectoShiny);
            if(materialFondoCara == null)
                materialFondoCara = MaterialReload(CANAL_FONDO_CARA);
            SetMaterial(CANAL_FONDO_CARA, materialFondoCaraShiny);
            // OrbAnimator, which must be on this object, is pointed at the swapped slot.
            orb.LinkMaterial(CANAL_FONDO_CARA);
        }
        else
        {
            // Ponemos el material original si no está ya
            if (materialFondoCara != null)
            {
                // The saved original comes back only if an earlier shiny swap stored one.
                SetMaterial(CANAL_FONDO_CARA, materialFondoCara);
            } 
            MaterialReload(CANAL_FONDO_CARA);
            // Background colour is also read at rar - 1, and the same colour goes to three
            // property names so the tint shows under whichever shader the material uses.
            Color c = RarityDontDestroy.instance.getColorFondoRarezaToken(rar - 1);
            CurrentMaterial.SetColor("_Color", c);
            CurrentMaterial.SetColor("_SurfaceColor", c); // New shader
            CurrentMaterial.SetColor("_BaseColor", c); // New shader
        }
	}
}
