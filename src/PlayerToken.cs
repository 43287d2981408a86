/*
 * A board token for a placed card renders the card's attack values through the texture generator,
 * glides to a target, flips between player and enemy faces, flashes the attacking side, and shows
 * an enlarged card preview while held. Init must run first, because it stores the CardData and
 * owner that every other method uses. MoveTo only records the start state; Update then advances
 * the token each frame until it is within 0.1 of the target on every axis. The flip, highlight and
 * rarity effects are coroutines that switch objects on and off after fixed delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PlayerToken : MonoBehaviour
{
    protected CardData data;

    public MeshRenderer topAttackRenderer;
    public MeshRenderer leftAttackRenderer;
    public MeshRenderer bottomAttackRenderer;
    public MeshRenderer rightAttackRenderer;

    public MeshRenderer enemyTopAttackRenderer;
    public MeshRenderer enemyLeftAttackRenderer;
    public MeshRenderer enemyBottomAttackRenderer;
    public MeshRenderer enemyRightAttackRenderer;

    protected bool finalDrag;
    protected Vector3 finalPosition;
    protected float acceleration = 90;
    public float speed;
    public Player owner;

    protected Animator anim;

    public GameObject playerGlow;       //Gameobject el cual es usado como brillo del token del jugador
    public GameObject enemyGlow;        //Gameobject el cual es usado como brillo del token enemigo
    public GameObject protectedGlow;    //Gameobject el cual es usado como brillo del token si esta es protegida por un item
    public GameObject rarityGlow;       //Gameobject el cual es usado como brillo del token si esta es de rareza epica

    public bool isProtected = false;    //Indica si el token esta protegido o no

    public GameObject childObj;

    protected Vector3 initialPos;
    protected float startTime;
    protected float journeyLength;

    protected bool showingCard = false;     //flag para indicar si se debe mostrar la carta del token.
    protected CardUI cardOverlay;           //CardUI que se muestra al mantener presionado el token.

    public CardUI cardPrefab;               //Gameobject que renderiza a la carta.
    public Vector2 cardPreviewAdjust;
    public float cardPreviewScale;

    public TokenTextureController _TextureGenerator; //Objeto que genera el token

    private bool enemyToken;

    // Use this for initialization
    private void Start()
    {
        anim = GetComponentInChildren<Animator>();

    }

    public void Init(CardData d, Texture2D t, Player _owner)
    {
        _TextureGenerator.asignaTextura(d.Id, d.Top, d.Bottom, d.Left, d.Right, d.Rarity, d.Shiny);
        // Tokens whose owner is exactly UserPlayer, not a subclass, keep the primary colour. Any
        // other owner goes through UseAwaySecondaryColor with the user's franchise first and the
        // remote team second.
        if (_owner.GetType() == typeof(UserPlayer))
        {
            _TextureGenerator.SetColorText(_owner.GetTeamID(), false);
        }
        else
        {
            _TextureGenerator.SetColorText(_owner.GetTeamID(), FranchiseUtil.UseAwaySecondaryColor(User.GetFranchiseID(), GameManager.instance.remotePlayer.GetTeamID()));
        }
        data = d;

        owner = _owner;
        // Fetched again here because Init can run before Start.
        anim = GetComponentInChildren<Animator>();
        
    }

    public void MoveTo(Vector3 pos)
    {
        finalDrag = true;
        finalPosition = pos;
        initialPos = transform.position;
        startTime = Time.time;
        journeyLength = Vector3.Distance(initialPos, pos);
        // Speed is reset so each move starts from rest.
        speed = 0;

    }

    void Update()
    {
        if (finalDrag)
        {
            if (!IsCloseToFinalPosition())
            {
                // Speed grows by acceleration per second every frame, and distance uses elapsed
                // time times the current speed, so the token speeds up sharply. Example: after 0.5
                // s, speed is about 45 and about 22.5 units are covered. On a 9-unit journey that
                // gives a fraction of 2.5, which Vector3.Lerp clamps to 1.
                speed += (acceleration * Time.deltaTime);
                float distCovered = (Time.time - startTime) * speed;
                float fractionOfJourney = distCovered / journeyLength;

                transform.position = Vector3.Lerp(initialPos, finalPosition, fractionOfJourney);
            }
            else
            {
                // Snapping to the exact target removes the leftover offset within the 0.1
                // tolerance. A move to the current position ends here without ever dividing by a
                // zero journeyLength.
                finalDrag = false;
                transform.position = finalPosition;
            }
        }

    }

    bool IsCloseToFinalPosition()
    {
        if (Mathf.Abs(transform.position.y - finalPosition.y) < 0.1f)
        {
            if (Mathf.Abs(transform.position.x - finalPosition.x) < 0.1f)
            {
                if (Mathf.Abs(transform.position.z - finalPosition.z) < 0.1f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Flip(bool enemy)
    {
        if (enemy)
            StartCoroutine(FlipRoutine("FlipToEnemy"));
        else
            StartCoroutine(FlipRoutine("FlipToPlayer"));
    }

    IEnumerator FlipRoutine(string s)
    {
        // Waits 1 s before the animation trigger, 0.3 s more before lighting a glow and
        // recolouring, then 2 s before switching the glow off, about 3.3 s in all.
        yield return new WaitForSeconds(1.0f);
        anim.SetTrigger(s);
        yield return new WaitForSeconds(0.3f);
        // FlipToEnemy lights playerGlow and uses the primary colour. FlipToPlayer lights enemyGlow
        // and calls UseAwaySecondaryColor with the remote team first and the user's franchise
        // second, the reverse of Init's order.
        if (s == "FlipToEnemy")
        {
            playerGlow.SetActive(true);
            _TextureGenerator.SetColorText(owner.GetTeamID(), false);
        }
        else
        {
            enemyGlow.SetActive(true);
            _TextureGenerator.SetColorText(owner.GetTeamID(), FranchiseUtil.UseAwaySecondaryColor(GameManager.instance.remotePlayer.GetTeamID(), User.GetFranchiseID()));
        }

        yield return new WaitForSeconds(2.0f);

        if (s == "FlipToEnemy")
        {
            playerGlow.SetActive(false);
        }
        else
        {
            enemyGlow.SetActive(false);
        }
    }

    public void Highlight(string side, bool enemyFace)
    {
        StartCoroutine(HighlightRoutine(side, enemyFace));
    }

    public void ExpansiveWave()
    {
        // Only cards whose Rarity is 4 get the wave.
        if (data.Rarity == 4)
            StartCoroutine(ExpansiveWaveRoutine());
    }

    IEnumerator ExpansiveWaveRoutine()
    {
        yield return new WaitForSeconds(0.35f);
        rarityGlow.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        rarityGlow.SetActive(false);
    }

    public IEnumerator HighlightRoutine(string side, bool enemyFace)
    {
        // The enemy face lights its own attack renderers.
        MeshRenderer topAttackRenderer = enemyFace ? enemyTopAttackRenderer : this.topAttackRenderer;
        MeshRenderer leftAttackRenderer = enemyFace ? enemyLeftAttackRenderer : this.leftAttackRenderer;
        MeshRenderer bottomAttackRenderer = enemyFace ? enemyBottomAttackRenderer : this.bottomAttackRenderer;
        MeshRenderer rightAttackRenderer = enemyFace ? enemyRightAttackRenderer : this.rightAttackRenderer;
        // The chosen side lights 0.5 s after the call and goes dark 0.5 s later. A side other than
        // "top", "left", "bottom" or "right" changes nothing.
        yield return new WaitForSeconds(0.5f);
        if (side == "top")
        {
            topAttackRenderer.gameObject.SetActive(true);
        }

        if (side == "left")
        {
            leftAttackRenderer.gameObject.SetActive(true);
        }

        if (side == "bottom")
        {
            bottomAttackRenderer.gameObject.SetActive(true);
        }

        if (side == "right")
        {
            rightAttackRenderer.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        if (side == "top")
        {
            topAttackRenderer.gameObject.SetActive(false);
        }
        if (side == "left")
        {
            leftAttackRenderer.gameObject.SetActive(false);
        }
        if (side == "bottom")
        {
            bottomAttackRenderer.gameObject.SetActive(false);
        }
        if (side == "right")
        {
            rightAttackRenderer.gameObject.SetActive(false);
        }

    }

    public int getTopAttack()
    {
        return data.Top;
    }

    public int getBottomAttack()
    {
        return data.Bottom;
    }

    public int getLeftAttack()
    {
        return data.Left;
    }

    public int getRightAttack()
    {
        return data.Right;
    }

    public CardData getData()
    {
        return data;
    }

    public void SetProtected(bool active = true)
    {
        // The visible glow and the flag are set together so they stay in step.
        protectedGlow.SetActive(active);
        isProtected = active;
    }

    public void ShowCard(GameObject parent)
    {
        // A preview is created only when none is showing and no hand card is being dragged, so
        // repeated calls while the token is held make a single overlay.
        if (!showingCard && !HandManager.isDraggingCard)
        {
            cardOverlay = Instantiate(this.cardPrefab);
            cardOverlay.transform.SetParent(GameManager.instance.canvasOverlay, true);
            cardOverlay.transform.localScale = new Vector3(cardPreviewScale, cardPreviewScale, cardPreviewScale); //El tamaño en el que se mostrara la carta
            // The position comes from the first touch, so a touch must be active;
            // cardPreviewAdjust offsets the preview from it.
            cardOverlay.transform.position = Input.GetTouch(0).position + cardPreviewAdjust;
            cardOverlay.Init(owner, data, owner.GetTeamID());
            showingCard = true;
        }
    }

    public void HideCard()
    {
        // Does nothing unless ShowCard's overlay is showing.
        if (showingCard)
        {
            Destroy(cardOverlay.gameObject);
            cardOverlay = null;
            showingCard = false;
        }
    }

    public void FlipSequenceGetCloserToCamera()
    {
        // A TutorialGameManager must exist in the scene. Only during the FLIP tutorial step is the
        // token moved one unit toward negative z.
        TutorialGameManager tgm = GameObject.FindObjectOfType<TutorialGameManager>();
        if (tgm.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.FLIP)
        {
            Vector3 oldPosition = gameObject.transform.position;
            oldPosition.z -= 1;
            gameObject.transform.position = oldPosition;
        }   
    }

}
