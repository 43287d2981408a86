/*
 * Caches player faces and team shirts loaded from Resources, each kept as both a Texture2D and a
 * Sprite in paired dictionaries keyed by id. The getters load on first request and return null
 * when loading fails. A failed id is not stored, so the next request tries to load it again.
 * Goalkeeper shirts share the shirt dictionaries under negative keys. Awake sets the static
 * instance, creates the dictionaries and preloads player 0, so the getters must not run before it.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class FaceLoader : MonoBehaviour {

	public static FaceLoader instance;
	private Dictionary<int,Texture2D> caras;
	private Dictionary<int,Sprite> carasSprite;
	private Dictionary<int,Texture2D> shirts;
	private Dictionary<int,Sprite> shirtsSprite;

	private List<int> attemptErrorFaces;
	private List<int> attemptErrorShirts;

	private const int firstPlayer = 0;

	void Awake(){
		instance = this;
		caras = new Dictionary<int, Texture2D>();
		carasSprite = new Dictionary<int, Sprite>();
		shirts = new Dictionary<int, Texture2D>();
		shirtsSprite = new Dictionary<int, Sprite>();

		attemptErrorFaces = new List<int>();
		attemptErrorShirts = new List<int>();

		GetPlayerface(firstPlayer);
	}

	public Sprite GetPlayerface(int playerID){
		if (!carasSprite.ContainsKey (playerID)) {
			if (!AddFacePlayer (playerID)) {
				return null;
			}
		}
		return carasSprite [playerID];
	}

	public Texture2D GetPlayerfaceTexture(int playerID){
		if (!caras.ContainsKey (playerID)) {
			if (!AddFacePlayer (playerID)) {
				return null;
			}
		}
		return caras [playerID];
	}

	public Sprite GetPlayerShirt(int franquicia, bool portero = false){
		if (!portero) {
			if (!shirtsSprite.ContainsKey (franquicia)) {
				if (!AddShirtTeam (franquicia, portero)) {
					return null;
				}
			}
			return shirtsSprite [franquicia];
		} else {
			// Goalkeeper shirts are cached under -(team id + 1), a key no outfield shirt uses.
			if (!shirtsSprite.ContainsKey (-franquicia-1)) {
				if (!AddShirtTeam (franquicia, portero)) {
					return null;
				}
			}
			return shirtsSprite [-franquicia-1];
		}
	}

	public Texture2D GetPlayerShirtTexture(int teamID, bool portero = false){
		// Same key rule as GetPlayerShirt: team 3 as goalkeeper uses key -4.
		int key = portero ? -teamID - 1 : teamID;
 		if (!shirts.ContainsKey (key)) {
			if (!AddShirtTeam (teamID, portero)) {
				return null;
			}
		}
		return shirts [key];
	}

	/// <summary>
	/// Builds a sprite over the whole texture with a centred pivot and one pixel per unit; any
	/// exception, such as one from a null texture, yields null.
	/// </summary>
	private Sprite ConvierteEnSprite(Texture2D temporalResource){
		try{
			float altura = temporalResource.height;
			float ancho = temporalResource.width;
			return Sprite.Create (temporalResource, new Rect (0, 0, ancho, altura),
				new Vector2 (0.5f, 0.5f), 1.0f);
		}catch{
			return null;
		}
	}
    /// <summary>
    /// Fills both face dictionaries at once, so either getter finds the other's entry afterwards.
    /// Calling it for an id already cached makes Dictionary.Add throw.
    /// </summary>
    public bool AddFacePlayer(int playerID){
		string path = "Jugadores/p_" + playerID;

		Texture2D temporalResource = Resources.Load (path) as Texture2D;
		if (temporalResource == null) {
			attemptErrorFaces.Add (playerID);
			return false;
		}
		Sprite s = ConvierteEnSprite (temporalResource);
		if (s == null) {
			attemptErrorFaces.Add (playerID);
			return false;
		}

		caras.Add (playerID, temporalResource);
		carasSprite.Add (playerID, s);
		return true;
	}

	private bool AddShirtTeam(int teamID, bool portero){
		Texture2D temporalResource;
		string path;
		if (!portero) {
			path = "Jugadores/c_" + teamID;
			temporalResource = Resources.Load (path) as Texture2D;
		} else {
			path = "Jugadores/c_" + teamID + "_PT";
			temporalResource = Resources.Load (path) as Texture2D;
		}

		// A goalkeeper lookup falls back to the team's normal shirt, then any lookup to the
		// generic shirt. The fallback texture is still stored under the goalkeeper's negative key.
		if (temporalResource == null && portero){
			path = "Jugadores/c_" + teamID;
			temporalResource = Resources.Load (path) as Texture2D;
		}

		if (temporalResource == null) {
			path = "Jugadores/GENERICA";
			temporalResource = Resources.Load (path) as Texture2D;
		
		}

		Sprite s = ConvierteEnSprite (temporalResource);
		if (s == null) {
			attemptErrorShirts.Add (teamID);
			return false;
		}
		// Keys are rewritten only after loading, because the paths above need the real team id.
		if (portero)
			teamID = -teamID - 1;

		shirts.Add (teamID, temporalResource);
		shirtsSprite.Add (teamID, s);
		return true;
	}
}
